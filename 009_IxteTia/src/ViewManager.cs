using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using MineLia;
using Rennetor.NData;
using IxteTia.Controls;
using IxteTia.FormEditor;
using IxteTia.Help;

namespace IxteTia
{
    /// <summary>
    /// Shows the server's views of one main window and finds their widgets. A view gets a grid as
    /// the content of the desktop view named by its container; dialog containers ("dialog",
    /// "nonmodaldialog#...", "documentationview") live in dialog windows instead. Widgets added
    /// to a view are built into that grid by NWidgetToWpf, and are found by path tag under it.
    /// </summary>
    public class ViewManager
    {
        private readonly MainWindow mainWindow;
        private readonly Dictionary<string, List<NWidget>> pendingDialogWidgets = new Dictionary<string, List<NWidget>>();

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

        public bool IsDialogContainer(string viewContainer)
        {
            return viewContainer != null && ("dialog" == viewContainer || mainWindow.DialogViewManager.IsNonModalContainer(viewContainer));
        }

        /// <summary>
        /// Shows the view in its container's desktop view with a new, empty grid; its widgets
        /// come as widgets added to the view. Views of dialog containers come with the dialog
        /// content and are left to the dialog manager.
        /// </summary>
        public void ShowView(NView view)
        {
            if (IsDialogContainer(view.ViewContainer))
            {
                return;
            }
            mainWindow.MainView.ShowView(view.ViewContainer, new Grid(), ViewUtil.ShowViewOperation.SHOW_AND_ACTIVATE);
            IDesktopView desktopView = mainWindow.MainView.GetView(view.ViewContainer);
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
        /// The content of a dialog view window: a grid with the widgets added to the dialog's view
        /// before its window was made; freezeWidth keeps text fields from widening a dialog
        /// without a width of its own.
        /// </summary>
        public FrameworkElement GetDialogView(NView view, DialogViewWindow dialog, bool freezeWidth)
        {
            Grid grid = new Grid();
            List<NWidget> widgets;
            if (view.ViewTag != null && pendingDialogWidgets.TryGetValue(view.ViewTag, out widgets))
            {
                pendingDialogWidgets.Remove(view.ViewTag);
                NWidgetToWpf builder = new NWidgetToWpf(mainWindow, null, view.ViewContainer, view.ViewTag, freezeWidth);
                foreach (NWidget widget in widgets)
                {
                    builder.AddWidget(grid, widget);
                }
            }
            return grid;
        }

        /// <summary>
        /// Adds a section to its view; the widget builder puts it under its form. Nothing when
        /// the view is not shown.
        /// </summary>
        public void AddSection(NSectionAdded sectionAdded)
        {
            Add(sectionAdded.Section, sectionAdded.ViewTag, sectionAdded.ViewContainer);
        }

        /// <summary>
        /// Adds a widget (a view's content, a card...) to its view; the widget builder puts it
        /// under its parent. Nothing when the view is not shown, except that a dialog view's
        /// widgets wait for its window.
        /// </summary>
        public void AddWidget(NWidgetAdded widgetAdded)
        {
            Add(widgetAdded.Widget, widgetAdded.ViewTag, widgetAdded.ViewContainer);
        }

        private void Add(NWidget widget, string viewTag, string viewContainer)
        {
            if (widget == null)
            {
                return;
            }
            Panel root = GetLogicalControl(null, viewTag, viewContainer) as Panel;
            if (root == null && viewTag != null && IsDialogContainer(viewContainer))
            {
                // The dialog's window is made after the widgets of the same answer; they wait for it.
                if (!pendingDialogWidgets.ContainsKey(viewTag))
                {
                    pendingDialogWidgets.Add(viewTag, new List<NWidget>());
                }
                pendingDialogWidgets[viewTag].Add(widget);
            }
            else if (root != null)
            {
                bool inDialog = IsDialogContainer(viewContainer);
                new NWidgetToWpf(mainWindow, inDialog ? null : mainWindow.MainView.GetView(viewContainer), viewContainer, viewTag, inDialog).AddWidget(root, widget);
            }
        }

        /// <summary>
        /// A form property change: the form editor named by its path tag takes the state sent.
        /// Nothing when the editor is not shown.
        /// </summary>
        public void ApplyFormEditorChanges(NWidgetChange change)
        {
            FrameworkElement editor = GetLogicalControl(change.PathTag, change.ViewTag, change.ViewContainer);
            if (editor != null && editor.DataContext is FormEditorManager && change.FormProperty != null)
            {
                ((FormEditorManager)editor.DataContext).Apply(change.FormProperty);
            }
        }

        public FrameworkElement GetLogicalControl(string pathTag, string viewContainer)
        {
            return GetLogicalControl(pathTag, null, viewContainer);
        }

        /// <summary>
        /// The widget with the path tag: a ribbon control for the ribbon's view tag, else the one
        /// under the container's grid: the desktop view's, or for a dialog container the open
        /// dialog window's (the view tag's; without a view tag the container's non-modal window,
        /// else the top modal one). Null when there is none.
        /// </summary>
        public FrameworkElement GetLogicalControl(string pathTag, string viewTag, string viewContainer)
        {
            FrameworkElement root = null;
            DialogViewWindow window;
            if (ControlsImpl.RibbonManager.MAINCORETOOLBAR == viewTag)
            {
                return pathTag != null ? mainWindow.MainView.GetRibbonControl(pathTag) : null;
            }
            if (IsDialogContainer(viewContainer))
            {
                var dialogs = mainWindow.DialogViewManager;
                string tag = viewTag ?? (dialogs.NonModalWindows.ContainsKey(viewContainer) ? dialogs.NonModalWindows[viewContainer] : dialogs.GetCurrentDialogViewTag());
                if (tag != null && dialogs.Windows.TryGetValue(tag, out window) && !window.IsClosed)
                {
                    root = window.ViewPanel;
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
