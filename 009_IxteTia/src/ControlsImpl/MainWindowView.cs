/*
 * A WPF window implementing the desktop's main window view. Its root DockPanel holds the ribbon on
 * top, the status bar grid at the bottom, a zero-size focus control and, filling the rest, a host
 * whose content is the current perspective's docking manager. Every DesktopView is kept in a
 * dictionary by id whether or not it is placed, so views survive perspective switches and layout
 * resets; showing any view first makes sure a perspective exists. All close paths run
 * PrepareClose, which marks the window closed, saves its open optional views and, for the last
 * window, retires the shared command manager.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using RibbonControls = System.Windows.Controls.Ribbon;
using MineLia;
using MineLia.Controls;
using MineLia.Util;
using Rennetor.Command;
using Rennetor.Communication;
using Rennetor.NData;
using RallaVik;
using Util;
using IxteTia.Bridge;
using IxteTia.Controls;
using Xceed.Wpf.AvalonDock.Layout;

namespace IxteTia.ControlsImpl
{
    /// <summary>
    /// The desktop's own main window: the ribbon on top, the views of the shown perspective in its
    /// docking manager, the status bar below. Views are kept by id whether shown or not; the
    /// perspective decides where a shown view goes. Closing the last window ends the program.
    /// </summary>
    public class MainWindowView : Window, IMainWindowView
    {
        internal readonly MainWindow mainWindow;
        /// <summary>
        /// A secondary window's close by the user does not contact the back end (see OnClosing).
        /// </summary>
        private readonly bool secondary;
        /// <summary>
        /// Views by ViewID; an entry stays when its view is hidden and is removed only by
        /// RemoveViewFromViewDictionary.
        /// </summary>
        private readonly Dictionary<string, DesktopView> views = new Dictionary<string, DesktopView>();
        private readonly RibbonControls.Ribbon ribbon;
        private readonly RibbonManager ribbonManager;
        private readonly ContentControl perspectiveHost = new ContentControl();
        private readonly DockPanel rootPanel = new DockPanel();
        /// <summary>
        /// A zero-size focusable control where keyboard focus can be parked (SetFallbackFocus)
        /// without any visible element holding it.
        /// </summary>
        private readonly Control focusControl = new Control { Focusable = true, Width = 0, Height = 0 };
        private readonly StatusBar statusBar;
        /// <summary>
        /// Set at the start of PrepareClose and again in OnClosed; it turns a second close request
        /// into a no-op.
        /// </summary>
        private bool closed;
        private bool disableCloseWhileBlocked;
        /// <summary>
        /// The perspective shown before full window mode, for LeaveFullWindowMode to return to.
        /// </summary>
        private PerspectiveUtil.PerspectiveType? perspectiveBeforeFullWindow;

        private MainWindowView(MainWindow mainWindow, bool secondary)
        {
            this.mainWindow = mainWindow;
            this.secondary = secondary;
            ExternalBridge = new ExternalBridge();
            PerspectiveHandler = new PerspectiveHandler();
            TaskBarProgress = new TaskBarProgress(this);
            Title = FlLocale.getString("RENNETOR_Multiphysics", true);
            Width = 1200;
            Height = 800;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;

            // Docking order matters: a DockPanel fills with its last child, so the ribbon and
            // status bar are docked first, and the perspective host, added last, takes the
            // remaining space.
            ribbon = new RibbonControls.Ribbon();
            DockPanel.SetDock(ribbon, Dock.Top);
            rootPanel.Children.Add(ribbon);

            StatusBarGrid = new Grid();
            DockPanel.SetDock(StatusBarGrid, Dock.Bottom);
            ServerPort = new Label();
            ServerMemory = new Label();
            ClientMemory = new Label();
            MouseInfo = new Label();
            // Hidden keeps the columns of the progress bar and cancel button reserved, so the
            // status bar does not reflow when they appear; the view button is Collapsed and takes
            // no space until shown.
            Progress = new ProgressBar { Width = 150, Height = 14, Minimum = 0, Maximum = 100, Visibility = Visibility.Hidden };
            ProgressViewButton = new Button { Visibility = Visibility.Collapsed };
            CancelButton = new Button { Visibility = Visibility.Hidden };
            FrameworkElement[] statusItems = { MouseInfo, ServerPort, ClientMemory, ServerMemory, Progress, ProgressViewButton, CancelButton };
            for (int i = 0; i < statusItems.Length; i++)
            {
                // Column 0, the mouse info, takes all the width the auto-sized columns leave.
                StatusBarGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = i == 0 ? new GridLength(1, GridUnitType.Star) : GridLength.Auto });
                Grid.SetColumn(statusItems[i], i);
                StatusBarGrid.Children.Add(statusItems[i]);
            }
            rootPanel.Children.Add(StatusBarGrid);
            // The focus control gets the default dock (left) but has zero width, so it takes no
            // room.
            rootPanel.Children.Add(focusControl);
            rootPanel.Children.Add(perspectiveHost);
            Content = rootPanel;

            ribbonManager = new RibbonManager(mainWindow, this, ribbon);
            statusBar = new StatusBar(this, mainWindow);
            // The buttons only forward to the status bar object, which owns the cancel and
            // go-to-view behaviour.
            CancelButton.Click += (s, e) => statusBar.Cancel();
            ProgressViewButton.Click += (s, e) => statusBar.GoToView();

            // The ribbon manager's load step is deferred until the window has loaded.
            Loaded += (s, e) => ribbonManager.OnLoad();
            // KeyDown bubbles up from the controls, so the window sees keys they left unhandled
            // (see HandleDialogKeypress).
            KeyDown += HandleDialogKeypress;
        }

        /// <summary>
        /// The view of a new main window: the window's type names the file its open views are kept
        /// in; a secondary window closes without ending the program.
        /// </summary>
        public static MainWindowView CreateMainWindowView(MainWindow mainWindow, bool secondary)
        {
            return new MainWindowView(mainWindow, secondary);
        }

        public ExternalBridge ExternalBridge { get; private set; }

        public PerspectiveHandler PerspectiveHandler { get; private set; }

        public TaskBarProgress TaskBarProgress { get; private set; }

        public Grid StatusBarGrid { get; private set; }

        public Label ServerPort { get; private set; }

        public Label ServerMemory { get; private set; }

        public Label ClientMemory { get; private set; }

        public Label MouseInfo { get; private set; }

        public ProgressBar Progress { get; private set; }

        public Button ProgressViewButton { get; private set; }

        public Button CancelButton { get; private set; }

        /// <summary>
        /// True from the start of a forced close on, so closing views send nothing to the server.
        /// </summary>
        public bool IsForceClosing { get; private set; }

        /// <summary>
        /// While set, activating a view does not move the context help.
        /// </summary>
        public bool MuteHelpContextChange { get; set; }

        #region Views

        /// <returns>the view with the id, shown or not; null when there is none</returns>
        public DesktopView GetStoredView(string viewID)
        {
            DesktopView view;
            // A null id returns null before the lookup, which would otherwise throw.
            return viewID != null && views.TryGetValue(viewID, out view) ? view : null;
        }

        internal void RemoveViewFromViewDictionary(DesktopView view)
        {
            DesktopView stored;
            // Removes the entry only when it is this very view, so a newer view stored under the
            // same id is not lost.
            if (views.TryGetValue(view.ViewID, out stored) && Object.Equals(stored, view))
            {
                views.Remove(view.ViewID);
            }
        }

        /// <returns>the active view of the shown perspective, or null</returns>
        public DesktopView getActiveView()
        {
            // Only views placed in the current layout that exist are considered; when several are
            // layout-active, the first in dictionary order wins.
            return views.Values.FirstOrDefault(v => v.GetLayoutContent() != null && v.ViewExists() && v.IsLayoutActive());
        }

        public String GetActiveView()
        {
            DesktopView view = getActiveView();
            // No active view gives an empty string, not null.
            return view != null ? view.ViewID : "";
        }

        public DependencyObject GetActiveDependencyObject()
        {
            DesktopView view = getActiveView();
            return view != null ? view.Content : null;
        }

        public IDesktopView GetView(String viewID)
        {
            return GetStoredView(viewID);
        }

        public IEnumerable<IDesktopView> GetViewsStartingWith(String viewID)
        {
            // Prefix match on the id, returned as a snapshot list.
            return views.Values.Where(v => v.ViewID.StartsWith(viewID)).Cast<IDesktopView>().ToList();
        }

        public IDesktopView MakeDesktopView(String viewContainerTag, String widgetBlockingUtil, FrameworkElement content)
        {
            // Every view made here is stored, replacing any view with the same id, and gets a
            // MainGrid only when the content is a Grid.
            DesktopView view = new DesktopView(viewContainerTag, true, false, true, true, true, PerspectiveObjectView.Floating.NONE, ContentType.NONE, null, this);
            view.Title = viewContainerTag;
            view.Content = content;
            view.MainGrid = content as Grid;
            // The blocking method is attached only when both the content and the util name are
            // given.
            if (content != null && widgetBlockingUtil != null)
            {
                AttachedProperties.SetWidgetBlockingMethod(content, WidgetUtil.GetBlockingMethod(widgetBlockingUtil));
            }
            views[viewContainerTag] = view;
            return view;
        }

        public void ShowView(String viewID, Grid grid)
        {
            ShowView(viewID, grid, ViewUtil.ShowViewOperation.SHOW_AND_ACTIVATE);
        }

        /// <summary>
        /// Shows the view with the grid as its content; an unknown view is made first. The
        /// canvas, progress and help views keep the content of their kind. A window that shows no
        /// perspective yet shows the default one, so the view is placed.
        /// </summary>
        public void ShowView(String viewID, Grid grid, ViewUtil.ShowViewOperation operation)
        {
            // A view can only be placed into a perspective, so a window that has none gets the
            // default one first.
            if (GetPerspective() == null)
            {
                SetPerspective(PerspectiveUtil.PerspectiveType.defaultPerspective);
            }
            DesktopView view = GetStoredView(viewID) ?? MakeView(viewID, grid);
            // The grid replaces the view's content only when it differs and the id is not an
            // own-content view; a view already in the layout gets it in its layout content too, so
            // the change shows at once.
            if (grid != null && !Object.Equals(view.MainGrid, grid) && !ownContentViews.ContainsKey(viewID))
            {
                view.MainGrid = grid;
                view.Content = grid;
                if (view.GetLayoutContent() != null)
                {
                    view.GetLayoutContent().Content = grid;
                }
            }
            view.Show(operation);
        }

        /// <summary>
        /// Ids whose content comes from their content type rather than a caller's grid; only the
        /// help view passes true as the constructor's second argument.
        /// </summary>
        private static readonly Dictionary<string, ContentType> ownContentViews = new Dictionary<string, ContentType>
        {
            { "canvasview", ContentType.CANVAS },
            { "progress", ContentType.PROGRESS_BAR },
            { "helpview", ContentType.HELP }
        };

        private DesktopView MakeView(string viewID, Grid grid)
        {
            ContentType type;
            if (!ownContentViews.TryGetValue(viewID, out type))
            {
                return (DesktopView)MakeDesktopView(viewID, null, grid);
            }
            DesktopView view = new DesktopView(viewID, type == ContentType.HELP, false, true, true, true, PerspectiveObjectView.Floating.NONE, type, null, this);
            view.Title = viewID;
            views[viewID] = view;
            return view;
        }

        public void ActivateView(String viewID, ViewUtil.ShowViewOperation operation, FrameworkElement control)
        {
            DesktopView view = GetStoredView(viewID);
            if (view == null)
            {
                return;
            }
            // A view that is not in the layout, or is hidden, must be shown, which places it; a
            // visible one is only activated, with the control passed on.
            if (!view.ViewExists() || view.IsViewHidden())
            {
                view.Show(operation);
            }
            else
            {
                view.Activate(operation, control);
            }
        }

        /// <summary>
        /// Closed by the server: the view goes without telling the server again.
        /// </summary>
        public void CloseView(String viewID)
        {
            DesktopView view = GetStoredView(viewID);
            if (view != null)
            {
                view.HideSilently();
            }
        }

        /// <summary>
        /// Closed as by the user: the server hears of it.
        /// </summary>
        public void RequestClose(String viewID)
        {
            DesktopView view = GetStoredView(viewID);
            if (view != null)
            {
                view.Close();
            }
        }

        public void CycleView(Boolean next)
        {
            // Only views visible in the current layout take part, in dictionary order.
            List<DesktopView> visible = views.Values.Where(v => v.GetLayoutContent() != null && v.IsViewVisible()).ToList();
            if (visible.Count == 0)
            {
                return;
            }
            int index = visible.IndexOf(getActiveView());
            // Adding Count - 1 steps back without going negative: with three views and B (index 1)
            // active, next gives (1 + 1) % 3 = 2 and previous gives (1 + 2) % 3 = 0; when the
            // active view is not among them, the first is used.
            index = index < 0 ? 0 : (index + (next ? 1 : visible.Count - 1)) % visible.Count;
            visible[index].Activate(ViewUtil.ShowViewOperation.SHOW_WITH_FOCUS, null);
        }

        public void MoveViewToView(String viewID, String targetViewID)
        {
            DesktopView view = GetStoredView(viewID);
            DesktopView target = GetStoredView(targetViewID);
            if (view != null && target != null && view.GetLayoutAnchorable() != null && target.GetLayoutAnchorable() != null)
            {
                LayoutAnchorable anchorable = view.GetLayoutAnchorable();
                // The anchorable is detached from its pane before it is put next to the target, so
                // it is never in two places.
                if (anchorable.Parent != null)
                {
                    anchorable.Parent.RemoveChild(anchorable);
                }
                DesktopView.PutAnchorableNextTo(anchorable, target.GetLayoutAnchorable());
            }
        }

        /// <summary>
        /// Puts the editor into a new editor pane beside (or, vertical, below) the others.
        /// </summary>
        public void TileView(String viewID, Boolean vertical)
        {
            DesktopView view = GetStoredView(viewID);
            if (view == null || !view.IsEditor())
            {
                return;
            }
            LayoutContent content = view.GetLayoutContent();
            LayoutDocumentPane pane = content.Parent as LayoutDocumentPane;
            // A pane holding this editor alone is left as it is, since splitting it would leave an
            // empty pane.
            if (pane == null || pane.ChildrenCount < 2)
            {
                return;
            }
            LayoutPanel panel = pane.Parent as LayoutPanel;
            if (panel == null)
            {
                return;
            }
            // At the old pane's index in the parent panel, the old pane is replaced by a split
            // holding it and a new pane with just this editor; vertical stacks them top to bottom.
            LayoutPanel split = new LayoutPanel { Orientation = vertical ? Orientation.Vertical : Orientation.Horizontal };
            int index = panel.IndexOfChild(pane);
            panel.RemoveChild(pane);
            LayoutDocumentPane newPane = new LayoutDocumentPane();
            pane.RemoveChild(content);
            newPane.Children.Add(content);
            split.Children.Add(pane);
            split.Children.Add(newPane);
            panel.InsertChildAt(index, split);
        }

        /// <summary>
        /// Gathers every editor into the editor pane of the view.
        /// </summary>
        public void StackViews(String viewID)
        {
            DesktopView view = GetStoredView(viewID);
            if (view == null || view.GetLayoutContent() == null)
            {
                return;
            }
            LayoutDocumentPane target = view.GetLayoutContent().Parent as LayoutDocumentPane;
            if (target == null)
            {
                return;
            }
            // ToList takes a snapshot, since moving documents changes the layout tree being
            // enumerated; documents already in the target pane stay where they are.
            foreach (LayoutDocument document in PerspectiveHandler.CurrentPerspective.DockingManager.Layout.Descendents().OfType<LayoutDocument>().ToList())
            {
                if (!Object.Equals(document.Parent, target))
                {
                    document.Parent.RemoveChild(document);
                    target.Children.Add(document);
                }
            }
        }

        public List<String> GetOpenOptionalViews()
        {
            // This is the list PrepareClose saves to the preferences file when the window closes.
            return views.Values.Where(v => v.IsOptional && v.GetLayoutContent() != null && v.ViewExists() && v.IsViewVisible()).Select(v => v.ViewID).ToList();
        }

        public List<FrameworkElement> GetViewPanels()
        {
            return views.Values.Where(v => v.MainGrid != null).Select(v => (FrameworkElement)v.MainGrid).ToList();
        }

        /// <summary>
        /// Sends the server the open editors (views shown as documents).
        /// </summary>
        public void HandleOpenEditorsRequest()
        {
            // Editors that exist in the current layout, sent as one data command.
            List<string> editors = views.Values.Where(v => v.GetLayoutContent() != null && v.IsEditor() && v.ViewExists()).Select(v => v.ViewID).ToList();
            mainWindow.CommandManager.Run(new WidgetDataCommand(mainWindow, editors, null));
        }

        /// <summary>
        /// The Get...Grid methods below look up fixed view ids and return null when the view is
        /// unknown.
        /// </summary>
        private Grid GetViewGrid(string viewID)
        {
            DesktopView view = GetStoredView(viewID);
            return view != null ? view.MainGrid : null;
        }

        public Grid GetFullWindowGrid() { return GetViewGrid("fullwindow"); }
        public Grid GetModelBuilderGrid() { return GetViewGrid("modeltree"); }
        public Grid GetResultsTableGrid() { return GetViewGrid("resultstable"); }
        public Grid GetSelectListGrid() { return GetViewGrid("selectionlist"); }
        public Grid GetSettingsGrid() { return GetViewGrid("settings"); }
        public Grid GetGraphicsGrid() { return GetViewGrid("canvasview"); }
        public Grid GetMessageGrid() { return GetViewGrid("messages"); }
        public Grid GetProgressGrid() { return GetViewGrid("progress"); }
        public Grid GetLogGrid() { return GetViewGrid("log"); }
        public Grid GetExternalProcessGrid() { return GetViewGrid("externalprocess"); }
        public Grid GetBuilderAreaGrid() { return GetViewGrid("builderarea"); }
        public Grid GetPreviewGrid() { return GetViewGrid("preview"); }
        public Grid GetMaterialPickerGrid() { return GetViewGrid("materialpicker"); }
        public Grid GetHelpGrid() { return GetViewGrid("helpview"); }

        public WebBrowser GetHelpBrowser()
        {
            Grid grid = GetHelpGrid();
            // The first WebBrowser among the help grid's direct children.
            return grid != null ? grid.Children.OfType<WebBrowser>().FirstOrDefault() : null;
        }

        #endregion

        #region Perspectives

        /// <summary>
        /// Shows the perspective: its docking manager replaces the shown one, and every view that
        /// was shown is shown in it again, without activation commands.
        /// </summary>
        public void SetPerspective(PerspectiveUtil.PerspectiveType? perspectiveType)
        {
            if (perspectiveType == null)
            {
                return;
            }
            // Shown views are collected before switching, while the old layout still answers
            // ViewExists and IsViewVisible.
            List<DesktopView> shown = views.Values.Where(v => v.GetLayoutContent() != null && v.ViewExists() && v.IsViewVisible()).ToList();
            Perspective perspective = PerspectiveHandler.SetPerspective(perspectiveType.Value);
            perspectiveHost.Content = perspective.DockingManager;
            // Activation commands are suspended while views are placed again, and resumed in
            // finally even if a Show throws.
            perspective.SuspendActivationCommand = true;
            try
            {
                foreach (DesktopView view in shown)
                {
                    // Views the new perspective already contains are left alone; the others are
                    // shown without activation.
                    if (!view.ViewExists())
                    {
                        view.Show(ViewUtil.ShowViewOperation.SHOW_ONLY);
                    }
                }
            }
            finally
            {
                perspective.SuspendActivationCommand = false;
            }
        }

        public PerspectiveUtil.PerspectiveType? GetPerspective()
        {
            // Null until a perspective has been set.
            return PerspectiveHandler.CurrentPerspective != null ? PerspectiveHandler.CurrentPerspective.Type : (PerspectiveUtil.PerspectiveType?)null;
        }

        public PerspectiveUtil.PerspectiveType? GetLastPerspective()
        {
            return PerspectiveHandler.LastPerspective;
        }

        public IPerspectiveDefinitionContainer GetPerspectiveDefinitionContainer()
        {
            return PerspectiveHandler;
        }

        public Boolean IsFullWindowPerspective()
        {
            return GetPerspective() == PerspectiveUtil.PerspectiveType.fullwindow;
        }

        public void EnterFullWindowMode()
        {
            // The previous perspective is stored only on entering, so a repeated call does not
            // overwrite it with full window.
            if (!IsFullWindowPerspective())
            {
                perspectiveBeforeFullWindow = GetPerspective();
                SetPerspective(PerspectiveUtil.PerspectiveType.fullwindow);
            }
        }

        public void LeaveFullWindowMode(PerspectiveUtil.PerspectiveType? newPerspective)
        {
            // The given perspective wins, then the one shown before full window, then the default.
            SetPerspective(newPerspective ?? perspectiveBeforeFullWindow ?? PerspectiveUtil.PerspectiveType.defaultPerspective);
        }

        /// <summary>
        /// Builds the shown perspective's layout anew with the views that are open.
        /// </summary>
        public void ResetDesktop()
        {
            PerspectiveUtil.PerspectiveType? type = GetPerspective();
            if (type != null)
            {
                List<DesktopView> shown = views.Values.Where(v => v.GetLayoutContent() != null && v.ViewExists() && v.IsViewVisible()).ToList();
                PerspectiveHandler.ResetPerspective(type.Value);
                // Each shown view gets fresh layout content (a document for editors, an anchorable
                // otherwise) before the perspective is applied again and the views are shown.
                foreach (DesktopView view in shown)
                {
                    view.SetLayoutContent(view.IsEditor() ? (LayoutContent)new LayoutDocument() : new LayoutAnchorable());
                }
                SetPerspective(type);
                foreach (DesktopView view in shown)
                {
                    view.Show(ViewUtil.ShowViewOperation.SHOW_ONLY);
                }
            }
        }

        #endregion

        #region Window

        public void InitExternalBridge()
        {
        }

        /// <summary>
        /// After the connection: the window shows (unless it is to stay hidden) in the perspective
        /// it had, else the default one.
        /// </summary>
        public void PostApplicationStartup(Boolean shareWithPrimary, Boolean show)
        {
            // A window that already has a perspective keeps it.
            if (GetPerspective() == null)
            {
                SetPerspective(PerspectiveUtil.PerspectiveType.defaultPerspective);
            }
            if (show)
            {
                // Activate brings the newly shown window to the front.
                Show();
                Activate();
            }
        }

        public Window GetOwner()
        {
            return this;
        }

        public Dispatcher GetDispatcher()
        {
            return Dispatcher;
        }

        public Boolean IsClosed()
        {
            return closed;
        }

        public Boolean IsTopmost()
        {
            return Topmost;
        }

        public void SetWindowStateAndSize(WindowState state, Double width, Double height, Boolean exactSize)
        {
            // A negative width or height leaves the size unchanged; the state is set after the
            // size.
            if (width >= 0 && height >= 0)
            {
                SetSize(width, height);
            }
            WindowState = state;
        }

        public void SetSize(Double width, Double height)
        {
            Width = width;
            Height = height;
        }

        /// <summary>
        /// The getters return the rendered size, while SetSize sets the requested Width and Height.
        /// </summary>
        public Double GetWidth() { return ActualWidth; }
        public Double GetHeight() { return ActualHeight; }
        public Double GetLeft() { return Left; }
        public Double GetTop() { return Top; }
        public WindowState GetWindowState() { return WindowState; }

        public void SetTitle(String title)
        {
            Title = title;
        }

        public String GetTitle()
        {
            return Title;
        }

        public void SetIcon(String icon)
        {
            Icon = WidgetUtil.GetImageSource(icon);
        }

        public Boolean GetVisible()
        {
            return IsVisible;
        }

        public void SetVisible(Boolean visible)
        {
            if (visible)
            {
                Show();
            }
            else
            {
                Hide();
            }
        }

        public Object FindResource(String resourceKey)
        {
            return base.FindResource(resourceKey);
        }

        public Object TryFindResource(String resourceKey)
        {
            return base.TryFindResource(resourceKey);
        }

        public void ShowDialog(Window window)
        {
            // The owner is set only when the dialog has none, this window is visible and it is not
            // the dialog itself; WPF refuses an owner that has not been shown.
            if (window.Owner == null && IsVisible && !Object.Equals(window, this))
            {
                window.Owner = this;
            }
            window.ShowDialog();
        }

        public Control GetFocusControl()
        {
            return focusControl;
        }

        public void SetFallbackFocus()
        {
            Keyboard.Focus(focusControl);
        }

        public IStatusBar GetStatusBar()
        {
            return statusBar;
        }

        public ITaskBarProgress GetTaskBarProgress()
        {
            return TaskBarProgress;
        }

        public Boolean IsCadWindowView()
        {
            return false;
        }

        public void BlockingChanged(Boolean blocked)
        {
            // A null cursor restores the window's default.
            Cursor = blocked ? Cursors.Wait : null;
        }

        public void CompleteBlock(Boolean block)
        {
            // Disabling the root panel disables the ribbon, views and status bar together.
            rootPanel.IsEnabled = !block;
        }

        public List<FrameworkElement> GetBlockingElements()
        {
            List<FrameworkElement> elements = new List<FrameworkElement>();
            // Only the ribbon's application menu, when it exists.
            if (ribbon.ApplicationMenu != null)
            {
                elements.Add(ribbon.ApplicationMenu);
            }
            return elements;
        }

        public void SetDisableCloseWhileBlocked(Boolean disableCloseWhileBlocked)
        {
            this.disableCloseWhileBlocked = disableCloseWhileBlocked;
        }

        public void SetIsRecordingCode(Boolean isRecordingCode)
        {
            SetValue(AttachedProperties.IsRecordingCode, isRecordingCode);
        }

        public void ForceClose(Boolean mayContactServer)
        {
            ForceClose(mayContactServer, ClientShutdownDecision.NOT_DEFINED);
        }

        /// <summary>
        /// Closes without asking. When this is the last window the program ends: the back end
        /// hears the shutdown decision only when it may be contacted.
        /// </summary>
        public void ForceClose(Boolean mayContactServer, ClientShutdownDecision clientShutdownDecision)
        {
            // A second close call does nothing.
            if (closed)
            {
                return;
            }
            // PrepareClose runs before Close, so closed is already true when OnClosing runs, and
            // OnClosing skips its own close handling.
            bool last = PrepareClose(mayContactServer, clientShutdownDecision);
            Close();
            // The application is shut down only for the last window, and not in the CAD desktop.
            if (last && !SystemUtil.IsCadDesktop && Application.Current != null)
            {
                Application.Current.Shutdown();
            }
        }

        /// <summary>
        /// Closes this window alone, as a secondary window closes.
        /// </summary>
        public void CloseDesktopWindow()
        {
            if (closed)
            {
                return;
            }
            // Never contacts the back end and never shuts the application down, even for the last
            // window; the return value is ignored.
            PrepareClose(false, ClientShutdownDecision.NOT_DEFINED);
            Close();
        }

        /// <summary>
        /// Everything before the window itself closes: its open views are saved, it leaves the
        /// window manager, and when it was the last window the command manager is disposed (after
        /// the exit command, if the back end may be contacted).
        /// </summary>
        /// <returns>true when this was the last window</returns>
        private bool PrepareClose(bool mayContactServer, ClientShutdownDecision clientShutdownDecision)
        {
            // Both flags are set first, so views closing during this method see IsForceClosing and
            // OnClosing sees closed.
            IsForceClosing = true;
            closed = true;
            // Last means there is no desktop application, or its window manager holds no window
            // but this one.
            bool last = App.DesktopApplication == null || !App.DesktopApplication.WindowManager.Any(w => !Object.Equals(w, mainWindow));
            // The open optional views are saved to the preferences file of this window type.
            PerspectiveHandler.SaveOpenViews(PerspectiveHandler.GetDesktopPrefsFile(mainWindow.WindowType), GetOpenOptionalViews());
            if (App.DesktopApplication != null)
            {
                if (!last && mainWindow.Tag != null)
                {
                    // Windows that are not last and have a tag leave the window manager.
                    App.DesktopApplication.WindowManager.RemoveWindow(mainWindow.Tag);
                }
                if (last)
                {
                    IBridgeCommandManager mgr = App.DesktopApplication.CommandManager;
                    // The shared command manager is swapped out before the exit command, so later
                    // callers get the null manager rather than the one being shut down.
                    App.DesktopApplication.CommandManager = new NullBridgeCommandManager();
                    if (mgr != null && !mgr.IsNull())
                    {
                        try
                        {
                            // The exit command runs and is waited for only when the back end may
                            // be contacted; the old manager is disposed in finally even if that
                            // throws.
                            if (mayContactServer)
                                mgr.RunAndWait(new ExitCommand(clientShutdownDecision));
                        }
                        finally
                        {
                            mgr.Dispose();
                        }
                    }
                }
            }
            // The main window and the ribbon manager are disposed on every close path, last or
            // not.
            mainWindow.Dispose();
            ribbonManager.Dispose();
            return last;
        }

        /// <summary>
        /// A close by the user: nothing happens while closing is disabled during a block; a
        /// secondary window closes alone, the primary one ends the program, telling the back end.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            if (!closed)
            {
                // While closing is disabled during a block, the close is cancelled and closed
                // stays false, so a later attempt is checked again.
                if (disableCloseWhileBlocked && mainWindow.IsBlocked())
                {
                    e.Cancel = true;
                }
                else if (PrepareClose(!secondary, ClientShutdownDecision.SHUTDOWN) && !SystemUtil.IsCadDesktop && Application.Current != null)
                {
                    Dispatcher.BeginInvoke((Action)(() => Application.Current.Shutdown()));
                }
            }
            // base.OnClosing runs on every path, a cancelled one included.
            base.OnClosing(e);
        }

        protected override void OnClosed(EventArgs e)
        {
            // Set here too, so IsClosed is true after any close.
            closed = true;
            base.OnClosed(e);
        }

        #endregion

        #region Graphics

        /// <summary>
        /// The canvas of the view (else of the canvas view) gets the server's target axis and tags.
        /// </summary>
        public void SetMainCanvasProperties(String targetAxis, String viewTag, String widgetTag, String pathTag)
        {
            // Falls back to the canvas view when no view has the tag; only Canvas3D controls that
            // are direct children of its Grid content are set.
            DesktopView view = GetStoredView(viewTag) ?? GetStoredView("canvasview");
            Grid grid = view != null ? view.Content as Grid : null;
            if (grid == null)
            {
                return;
            }
            foreach (CsCustom.Canvas3D canvas in grid.Children.OfType<CsCustom.Canvas3D>())
            {
                canvas.TargetAxis = targetAxis;
                canvas.Name = widgetTag;
                canvas.Tag = pathTag;
            }
        }

        /// <summary>
        /// Canvas views whose canvas went with the last graphics context get a new one; a view
        /// out of the layout (a closed document) keeps the mark, and gets it when it is shown.
        /// </summary>
        public void CreateGraphicsContext()
        {
            // ToList takes a snapshot, since recreating may change the views; the flag is cleared
            // before RecreateGrid.
            foreach (DesktopView view in views.Values.Where(v => v.NeedRecreate && v.GetLayoutContent() != null).ToList())
            {
                view.NeedRecreate = false;
                view.RecreateGrid();
            }
        }

        /// <summary>
        /// Disposes every canvas; the views that held one are recreated with the next context.
        /// </summary>
        public void DestroyGraphicsContext()
        {
            foreach (DesktopView view in views.Values.ToList())
            {
                Grid grid = view.Content as Grid;
                // Each view is marked from its grid's children before DisposeCanvases runs for it;
                // every view's canvases are disposed, marked or not.
                if (grid != null && grid.Children.OfType<CsCustom.Canvas3D>().Any())
                {
                    view.NeedRecreate = true;
                }
                mainWindow.DisposeCanvases(view, null);
            }
        }

        #endregion

        #region Ribbon and keys

        /// <summary>
        /// These ribbon members forward to the ribbon manager unchanged.
        /// </summary>
        public void StoreCurrentRibbonTab() { ribbonManager.StoreCurrentSelection(); }
        public void RestoreCurrentRibbonTab() { ribbonManager.RestoreCurrentSelection(); }
        public void SelectRibbonTab(String name) { ribbonManager.SelectRibbonTab(name); }
        public void UpdateRibbonIcon(FrameworkElement control, String icon) { RibbonManager.UpdateIcon(control, icon); }
        public FrameworkElement GetRibbonControl(String name) { return ribbonManager.GetControl(name); }
        public void SetQuickAccessMenuItemEnable(FrameworkElement control, Boolean enabled) { ribbonManager.SetQuickAccessMenuItemEnable(control, enabled); }
        public void UpdateRibbonQuickAccessPosition(Boolean above) { ribbonManager.UpdateQuickAccessPosition(above); }
        public void UpdateRibbonMinimize(Boolean minimized) { ribbonManager.UpdateRibbonMinimize(minimized); }
        public List<FrameworkElement> GetBlockingRibbonElements() { return ribbonManager.GetBlockingRibbonElements(); }
        public void AllowNextContextualTabSwitch() { ribbonManager.AllowNextContextualTabSwitch = true; }

        public void FillRibbon(object nMainWindow)
        {
            // The application menu is ensured before the ribbon is filled from the server data; an
            // argument that is not an NMainWindow throws InvalidCastException.
            ribbonManager.ensureApplicationMenuCreated(false);
            ribbonManager.FillRibbon(((NMainWindow)nMainWindow).Ribbon);
        }

        public void UpdateRibbonQuickAccessToolbar(object o)
        {
            ribbonManager.CreateQuickAccessToolBar((NMenu)o);
        }

        /// <summary>
        /// An action's accelerator is global when the window itself answers it; this window
        /// answers those of its ribbon's actions (HandleDialogKeypress).
        /// </summary>
        public bool hasGlobalAccelerator(NAction nAction)
        {
            // Always true: this window answers every ribbon accelerator itself.
            return true;
        }

        /// <summary>
        /// Key presses in the window and its dialogs that no control took (a text field keeps its
        /// Ctrl+C, AltGr and Alt+F4 go on), unless shortcuts are blocked: F1 asks for the context
        /// help, the accelerator of an enabled ribbon action runs that action.
        /// </summary>
        public void HandleDialogKeypress(object sender, KeyEventArgs e)
        {
            // When Alt is held, WPF reports Key.System and puts the real key in SystemKey; for
            // example, Alt+S arrives as System with SystemKey S.
            Key key = e.Key == Key.System ? e.SystemKey : e.Key;
            Tuple<Control, NAction> accelerator;
            if (e.Handled || mainWindow.BlockKeyboardShortcuts)
            {
                return;
            }
            // F1 counts only with no modifiers held; otherwise the key and modifiers are turned
            // into shortcut text and looked up in the ribbon's accelerators, and the action runs
            // only when its control is enabled.
            if (key == Key.F1 && Keyboard.Modifiers == ModifierKeys.None)
            {
                mainWindow.HelpManager.GetContextHelp(false);
            }
            else if (ribbonManager.Accelerators.TryGetValue(IxteTia.CommandManager.ShortcutTextField.ToText(key, Keyboard.Modifiers), out accelerator) && accelerator.Item1.IsEnabled)
            {
                NAction action = accelerator.Item2;
                WidgetUtil.RunAction(mainWindow, action.Tag, action.ViewTag, action.Context, action.WidgetPathTag, null, action.IsBlocking, null, true, false, null);
            }
            else
            {
                // Unmatched keys are left unhandled so they keep routing; both matched branches
                // fall through to mark the event handled.
                return;
            }
            e.Handled = true;
        }

        /// <summary>
        /// The develop tab's test runner: the test assembly's runner, on a thread of its own.
        /// </summary>
        public void StartTestRunner()
        {
            // The test assembly and its runner are found by reflection at run time.
            var assembly = SystemUtil.LoadFrom(SystemUtil.GetTestPath(), "TestCore");
            var type = assembly.GetType("TestCore.TestRunner");
            var testRunner = Activator.CreateInstance(type);
            var thread = new System.Threading.Thread(() => type.GetMethod("RunTests").Invoke(testRunner, new object[] { new string[0], false }));
            // A background thread does not keep the process alive when the application exits.
            thread.IsBackground = true;
            thread.Start();
        }

        #endregion
    }
}
