using System;
using System.Windows;
using System.Windows.Controls;
using MineLia;
using Rennetor.NData;
using IxteTia.Controls;
using IxteTia.Help;

namespace IxteTia
{
    /// <summary>
    /// Builds the server's views of one main window and finds their widgets. A view's widgets go
    /// into a grid (NWidgetToWpf builds each one) that becomes the content of the desktop view
    /// named by its container; dialog containers ("dialog", "nonmodaldialog#...",
    /// "documentationview") live in dialog windows instead. Widgets are found by path tag under
    /// their container's grid.
    /// </summary>
    public class ViewManager
    {
        private readonly MainWindow mainWindow;

        public ViewManager(MainWindow mainWindow)
        {
            this.mainWindow = mainWindow;
        }

        /// <summary>
        /// Dialog while a dialog view is open, else Desktop.
        /// </summary>
        public GUIContext GUIContext
        {
            get
            {
                return mainWindow.DialogViewManager != null && mainWindow.DialogViewManager.IsDialogViewShown() ? GUIContext.Dialog : GUIContext.Desktop;
            }
        }

        /// <summary>
        /// The form editor of the window takes its changes here, once it is open.
        /// </summary>
        public Action<NWidgetChange> FormEditorChangeHandler { get; set; }

        public bool IsDialogContainer(string viewContainer)
        {
            return viewContainer != null && ("dialog" == viewContainer || mainWindow.DialogViewManager.IsNonModalContainer(viewContainer));
        }

        /// <summary>
        /// Builds the view and shows it in its container's desktop view. Views of dialog
        /// containers come with the dialog content and are left to the dialog manager.
        /// </summary>
        public void ShowView(NView view)
        {
            if (IsDialogContainer(view.ViewContainer))
            {
                return;
            }
            IDesktopView desktopView = mainWindow.MainView.GetView(view.ViewContainer);
            Grid grid = BuildView(view, desktopView, false);
            mainWindow.MainView.ShowView(view.ViewContainer, grid, ViewUtil.ShowViewOperation.SHOW_AND_ACTIVATE);
            desktopView = mainWindow.MainView.GetView(view.ViewContainer);
            if (desktopView != null)
            {
                if (view.Text != null)
                {
                    desktopView.SetTitle(view.Text);
                }
                if (view.Icon != null)
                {
                    desktopView.SetIcon(view.Icon);
                }
            }
        }

        /// <summary>
        /// The content of a dialog view window; freezeWidth keeps text fields from widening a
        /// dialog that has no width of its own.
        /// </summary>
        public FrameworkElement GetDialogView(NView view, DialogViewWindow dialog, bool freezeWidth)
        {
            return BuildView(view, null, freezeWidth);
        }

        private Grid BuildView(NView view, IDesktopView desktopView, bool forDialogBox)
        {
            Grid grid = new Grid();
            NWidgetToWpf builder = new NWidgetToWpf(mainWindow, desktopView, view.ViewContainer, view.ViewTag, forDialogBox);
            foreach (NWidget widget in view.Widgets)
            {
                builder.AddWidget(grid, widget);
            }
            return grid;
        }

        /// <summary>
        /// Adds a section to the form it names; nothing when the form is not shown.
        /// </summary>
        public void AddSection(NSectionAdded sectionAdded)
        {
            Panel form = GetLogicalControl(sectionAdded.PathTag, sectionAdded.ViewTag, sectionAdded.ViewContainer) as Panel;
            if (form != null)
            {
                new NWidgetToWpf(mainWindow, mainWindow.MainView.GetView(sectionAdded.ViewContainer), sectionAdded.ViewContainer, sectionAdded.ViewTag, IsDialogContainer(sectionAdded.ViewContainer))
                    .AddWidget(form, sectionAdded.Section);
            }
        }

        /// <summary>
        /// Adds a widget to the panel it names; nothing when the panel is not shown.
        /// </summary>
        public void AddWidget(NWidgetAdded widgetAdded)
        {
            Panel panel = GetLogicalControl(widgetAdded.PathTag, widgetAdded.ViewTag, widgetAdded.ViewContainer) as Panel;
            if (panel != null)
            {
                new NWidgetToWpf(mainWindow, mainWindow.MainView.GetView(widgetAdded.ViewContainer), widgetAdded.ViewContainer, widgetAdded.ViewTag, IsDialogContainer(widgetAdded.ViewContainer))
                    .AddWidget(panel, widgetAdded.Widget);
            }
        }

        public void ApplyFormEditorChanges(NWidgetChange change)
        {
            if (FormEditorChangeHandler != null)
            {
                FormEditorChangeHandler(change);
            }
        }

        public FrameworkElement GetLogicalControl(string pathTag, string viewContainer)
        {
            return GetLogicalControl(pathTag, null, viewContainer);
        }

        /// <summary>
        /// The widget with the path tag under the container's grid: the desktop view's, or for a
        /// dialog container the dialog window's (the one of the view tag, else the container's
        /// non-modal window, else the top modal one). Null when there is none.
        /// </summary>
        public FrameworkElement GetLogicalControl(string pathTag, string viewTag, string viewContainer)
        {
            FrameworkElement root = null;
            if (IsDialogContainer(viewContainer))
            {
                var dialogs = mainWindow.DialogViewManager;
                string tag = viewTag;
                if (tag == null || !dialogs.Windows.ContainsKey(tag))
                {
                    tag = dialogs.NonModalWindows.ContainsKey(viewContainer) ? dialogs.NonModalWindows[viewContainer] : dialogs.GetCurrentDialogViewTag();
                }
                if (tag != null && dialogs.Windows.ContainsKey(tag))
                {
                    root = dialogs.Windows[tag].ViewPanel;
                }
            }
            else
            {
                IDesktopView view = mainWindow.MainView.GetView(viewContainer);
                root = view != null ? view.GetMainGrid() : null;
            }
            if (root == null || pathTag == null)
            {
                return root;
            }
            return WidgetUtil.FindLogicalNode(root, pathTag);
        }

        /// <summary>
        /// The progress shown in the desktop's progress view; null when the window has none.
        /// </summary>
        public ProgressView GetProgressView()
        {
            IxteTia.ControlsImpl.DesktopView view = mainWindow.MainView.GetView("progress") as IxteTia.ControlsImpl.DesktopView;
            ProgressPanel panel = view != null ? view.Content as ProgressPanel : null;
            return panel != null ? panel.ProgressView : null;
        }
    }
}
