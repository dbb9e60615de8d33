/*
 * Implements the desktop's main-window contract on a single WPF window owned by Inventor's main
 * window. Every panel the desktop asks for is a named Grid, created on first request and stacked
 * in one StackPanel. Views are kept in a dictionary keyed by their container tag: MakeDesktopView
 * registers a view, ShowView puts its content into a grid, and CloseView takes the content out and
 * forgets the view. The active-view id, the perspective pair and the full-window flag are plain
 * fields that the desktop reads back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Threading;
using MineLia;
using MineLia.Controls;
using Rennetor.ComAddIn.AddIn.CommandHandling;

namespace Rennetor.InventorOneWindowAddIn.Desktop
{
    /// <summary>
    /// The simulation desktop in Inventor's window: a WPF window owned by Inventor's main window,
    /// whose named grids hold the desktop's panels, and whose graphics go to Inventor through the
    /// CAD context (WPF: built, not run under Mono). It holds the perspective definitions itself.
    /// </summary>
    internal class InventorMainWindowView : CadMainWindowView, IPerspectiveDefinitionContainer
    {
        private readonly Window m_window = new Window { Title = "RENNETOR" };
        private readonly Dictionary<string, Grid> m_grids = new Dictionary<string, Grid>();
        private readonly Dictionary<string, DesktopView> m_views = new Dictionary<string, DesktopView>();
        private readonly StackPanel m_panels = new StackPanel();
        /// <summary>
        /// This stays empty until a view is shown, activated or cycled to, and until then
        /// GetActiveDependencyObject usually finds no view.
        /// </summary>
        private string m_activeView = "";
        /// <summary>
        /// Set only by the window's Closed event, which the Closing handler lets through only after
        /// ForceClose has begun.
        /// </summary>
        private bool m_closed;
        /// <summary>
        /// Never cleared once set, so after ForceClose every later close goes through.
        /// </summary>
        private bool m_forceClosing;
        private bool m_blocked;
        /// <summary>
        /// Only recorded here. IsFullWindowPerspective reports it, and no layout changes with it.
        /// </summary>
        private bool m_fullWindow;
        /// <summary>
        /// Both start null, which stands for no perspective set.
        /// </summary>
        private PerspectiveUtil.PerspectiveType? m_perspective;
        private PerspectiveUtil.PerspectiveType? m_lastPerspective;
        private readonly CommandsHandler m_commandsHandler;

        /// <summary>
        /// A view consists only of its content element and its container tag. Icon and title calls
        /// are ignored, and a view counts as visible exactly when its content has a parent.
        /// </summary>
        private class DesktopView : IDesktopView
        {
            public FrameworkElement Content;
            public string Tag;

            /// <summary>
            /// The grid replaces the view's content, in its panel too when it is shown; a grid that
            /// is the content of a control (the progress panel's) leaves it first.
            /// </summary>
            public void Connect(Grid grid)
            {
                // A WPF element can have only one parent, so the grid must be released from its
                // ContentControl before it can be added to a panel.
                ContentControl owner = grid.Parent as ContentControl;
                if (owner != null)
                {
                    owner.Content = null;
                }
                // The swap removes the old content and appends the grid, so the grid ends up last
                // among the panel's children rather than in the old content's place.
                Panel parent = Content == null ? null : Content.Parent as Panel;
                if (parent != null)
                {
                    parent.Children.Remove(Content);
                    parent.Children.Add(grid);
                }
                Content = grid;
            }

            public Grid GetMainGrid() { return Content as Grid; }
            public string GetViewContainerTag() { return Tag; }
            public void SetIcon(string image) { }
            public void SetTitle(string title) { }
            public void SetFocus() { Content.Focus(); }
            public bool IsViewVisible() { return Content.Parent != null; }
            public bool BlockingClosing() { return false; }
        }

        /// <summary>
        /// The user's close hides the window, which the Desktop button shows again; the desktop's
        /// own close (ForceClose) closes it and ends the desktop, and the button starts another.
        /// </summary>
        public InventorMainWindowView(CadCallback callback, CommandsHandler commandsHandler, IntPtr inventorWindow) : base(callback)
        {
            m_commandsHandler = commandsHandler;
            // Setting Owner through WindowInteropHelper ties this WPF window to Inventor's native
            // window handle. The window then stays above Inventor's window and is hidden when
            // Inventor's window is minimized.
            new WindowInteropHelper(m_window).Owner = inventorWindow;
            m_window.Content = m_panels;
            // Cancelling turns the user's close into a hide. Only ForceClose, which sets
            // m_forceClosing first, lets the window actually close.
            m_window.Closing += (s, e) =>
            {
                if (!m_forceClosing)
                {
                    e.Cancel = true;
                    m_window.Hide();
                }
            };
            m_window.Closed += (s, e) => m_closed = true;
            // The desktop puts its progress panel into this view as it starts.
            MakeDesktopView("progress", null, GetProgressGrid());
        }

        /// <summary>
        /// The server's commands for the CAD add-in run the add-in's command of that name.
        /// </summary>
        public override void InitExternalBridge()
        {
            // The parameters and the int matrix are dropped; only the command name reaches the
            // handler.
            ExternalBridge.ServerCommand += (command, parameters, intMatrix) => m_commandsHandler.ExecuteCommandAction(command);
        }

        public override void PostApplicationStartup(bool shareWithPrimary, bool show)
        {
            // When show is false, the window stays hidden until something shows it, such as the
            // Desktop button.
            if (show)
            {
                m_window.Show();
            }
        }

        public override Window GetOwner() { return m_window; }
        public override Dispatcher GetDispatcher() { return m_window.Dispatcher; }
        public override bool IsClosed() { return m_closed; }
        public override bool IsTopmost() { return m_window.Topmost; }
        public override bool Activate() { return m_window.Activate(); }

        /// <summary>
        /// The width and height are applied as given, whatever exactSize says.
        /// </summary>
        public override void SetWindowStateAndSize(WindowState state, double width, double height, bool exactSize)
        {
            m_window.WindowState = state;
            SetSize(width, height);
        }

        public override void SetSize(double width, double height)
        {
            m_window.Width = width;
            m_window.Height = height;
        }

        public override double GetWidth() { return m_window.Width; }
        public override double GetHeight() { return m_window.Height; }
        public override double GetLeft() { return m_window.Left; }
        public override double GetTop() { return m_window.Top; }
        public override WindowState GetWindowState() { return m_window.WindowState; }
        /// <summary>
        /// Every named grid sits inside m_panels, so disabling that one panel blocks the whole
        /// desktop at once.
        /// </summary>
        public override void BlockingChanged(bool blocked) { m_blocked = blocked; m_panels.IsEnabled = !blocked; }
        /// <summary>
        /// The flag must be set before Close so that the Closing handler lets the close through.
        /// Shutdown then ends the WPF application.
        /// </summary>
        public override void ForceClose(bool mayContactServer) { m_forceClosing = true; m_window.Close(); Application.Current.Shutdown(); }
        public override List<FrameworkElement> GetBlockingElements() { return new List<FrameworkElement> { m_panels }; }
        /// <summary>
        /// Only grids that have already been requested through NamedGrid are listed.
        /// </summary>
        public override List<FrameworkElement> GetViewPanels() { return m_grids.Values.Cast<FrameworkElement>().ToList(); }
        /// <summary>
        /// Every registered view is listed, whether it is shown or not.
        /// </summary>
        public override List<string> GetOpenOptionalViews() { return m_views.Keys.ToList(); }
        public override object FindResource(string resourceKey) { return m_window.FindResource(resourceKey); }
        public override object TryFindResource(string resourceKey) { return m_window.TryFindResource(resourceKey); }

        /// <summary>
        /// Creates the grid on the first request and stacks it below the earlier grids in m_panels;
        /// later calls with the same name return the same instance. For example, calling
        /// GetGraphicsGrid twice yields one Grid named Graphics.
        /// </summary>
        private Grid NamedGrid(string name)
        {
            Grid grid;
            if (!m_grids.TryGetValue(name, out grid))
            {
                grid = new Grid { Name = name };
                m_grids.Add(name, grid);
                m_panels.Children.Add(grid);
            }
            return grid;
        }

        public override Grid GetFullWindowGrid() { return NamedGrid("FullWindow"); }
        public override Grid GetModelBuilderGrid() { return NamedGrid("ModelBuilder"); }
        public override Grid GetResultsTableGrid() { return NamedGrid("ResultsTable"); }
        public override Grid GetSelectListGrid() { return NamedGrid("SelectList"); }
        public override Grid GetSettingsGrid() { return NamedGrid("Settings"); }
        public override Grid GetGraphicsGrid() { return NamedGrid("Graphics"); }
        public override Grid GetMessageGrid() { return NamedGrid("Message"); }
        public override Grid GetProgressGrid() { return NamedGrid("Progress"); }
        public override Grid GetLogGrid() { return NamedGrid("Log"); }
        public override Grid GetExternalProcessGrid() { return NamedGrid("ExternalProcess"); }
        public override Grid GetBuilderAreaGrid() { return NamedGrid("BuilderArea"); }
        public override Grid GetPreviewGrid() { return NamedGrid("Preview"); }
        public override Grid GetMaterialPickerGrid() { return NamedGrid("MaterialPicker"); }
        public override Grid GetHelpGrid() { return NamedGrid("Help"); }

        public override WebBrowser GetHelpBrowser()
        {
            Grid help = GetHelpGrid();
            // The browser is created once and then reused, so repeated calls never put more than
            // one browser into the help grid.
            WebBrowser browser = help.Children.OfType<WebBrowser>().FirstOrDefault();
            if (browser == null)
            {
                browser = new WebBrowser();
                help.Children.Add(browser);
            }
            return browser;
        }

        public override IDesktopView GetView(string viewID)
        {
            DesktopView view;
            return m_views.TryGetValue(viewID, out view) ? view : null;
        }

        public override IEnumerable<IDesktopView> GetViewsStartingWith(string viewID)
        {
            // This is a prefix match on the tag, so "progress" also matches a tag such as
            // "progress2". The result is copied into a list, so callers may close views while they
            // walk it.
            return m_views.Where(v => v.Key.StartsWith(viewID)).Select(v => (IDesktopView)v.Value).ToList();
        }

        public override void ActivateView(string viewID, ViewUtil.ShowViewOperation operation, FrameworkElement control)
        {
            // Only the id is recorded and the control focused. The operation is not read, and no
            // content moves into a grid.
            m_activeView = viewID;
            if (control != null)
            {
                control.Focus();
            }
        }

        public override void ShowView(string viewID, Grid grid)
        {
            DesktopView view;
            // Content that already has a parent stays where it is, because WPF throws when an
            // element with a parent is added to another panel. An unknown id still becomes the
            // active view.
            if (m_views.TryGetValue(viewID, out view) && view.Content.Parent == null)
            {
                grid.Children.Add(view.Content);
            }
            m_activeView = viewID;
        }

        public override void ShowView(string viewID, Grid grid, ViewUtil.ShowViewOperation operation)
        {
            // The operation is ignored, so both overloads place the view the same way.
            ShowView(viewID, grid);
        }

        public override string GetActiveView() { return m_activeView; }

        public override DependencyObject GetActiveDependencyObject()
        {
            DesktopView view;
            return m_views.TryGetValue(m_activeView, out view) ? view.Content : null;
        }

        public override void CloseView(string viewID)
        {
            DesktopView view;
            if (m_views.TryGetValue(viewID, out view))
            {
                // The content is detached before the view is forgotten, so the element can be
                // shown elsewhere later. Closing an unknown id does nothing.
                Panel parent = view.Content.Parent as Panel;
                if (parent != null)
                {
                    parent.Children.Remove(view.Content);
                }
                m_views.Remove(viewID);
            }
        }

        public override void RequestClose(string viewID) { CloseView(viewID); }
        public override void EnterFullWindowMode() { m_fullWindow = true; }

        public override void LeaveFullWindowMode(PerspectiveUtil.PerspectiveType? newPerspective)
        {
            m_fullWindow = false;
            // A null perspective leaves both the current and the last perspective as they were.
            if (newPerspective != null)
            {
                SetPerspective(newPerspective);
            }
        }

        public override void CycleView(bool next)
        {
            List<string> ids = m_views.Keys.ToList();
            if (ids.Count == 0)
            {
                return;
            }
            // Ids are taken in the dictionary's key order. With views a, b and c and c active, i
            // is 2: next gives (2 + 1) % 3 = 0, which is a, and previous adds Count - 1 = 2,
            // giving (2 + 2) % 3 = 1, which is b. An active id that is not among the views counts
            // as index 0.
            int i = ids.IndexOf(m_activeView);
            m_activeView = ids[((i < 0 ? 0 : i) + (next ? 1 : ids.Count - 1)) % ids.Count];
        }

        public override void SetTitle(string title) { m_window.Title = title; }

        public override IDesktopView MakeDesktopView(string viewContainerTag, string widgetBlockingUtil, FrameworkElement content)
        {
            DesktopView view = new DesktopView { Content = content, Tag = viewContainerTag };
            // Indexer assignment replaces any view already registered under the tag, and the old
            // view's content is not taken out of its panel.
            m_views[viewContainerTag] = view;
            return view;
        }

        /// <summary>
        /// There is no status bar or taskbar progress in this window, so callers get null from
        /// both.
        /// </summary>
        public override IStatusBar GetStatusBar() { return null; }
        public override ITaskBarProgress GetTaskBarProgress() { return null; }

        public override void ResetDesktop()
        {
            // The keys are copied first because CloseView removes entries from the dictionary
            // being walked.
            foreach (string id in m_views.Keys.ToList())
            {
                CloseView(id);
            }
        }

        public override void SetPerspective(PerspectiveUtil.PerspectiveType? perspectiveType)
        {
            // The previous value moves into m_lastPerspective before the new one is stored, so
            // GetLastPerspective returns the value set just before the current one, null included.
            m_lastPerspective = m_perspective;
            m_perspective = perspectiveType;
        }

        public override PerspectiveUtil.PerspectiveType? GetPerspective() { return m_perspective; }
        public override PerspectiveUtil.PerspectiveType? GetLastPerspective() { return m_lastPerspective; }
        /// <summary>
        /// Starts empty. The view hands itself out as the container, and whoever holds the
        /// container fills the dictionary.
        /// </summary>
        public Dictionary<PerspectiveUtil.PerspectiveType, PerspectiveDefinition> PerspectiveDefinition { get; } = new Dictionary<PerspectiveUtil.PerspectiveType, PerspectiveDefinition>();
        public override IPerspectiveDefinitionContainer GetPerspectiveDefinitionContainer() { return this; }
        public override bool IsFullWindowPerspective() { return m_fullWindow; }

        public override void ShowDialog(Window window)
        {
            // Owning the dialog by the desktop window keeps the dialog above it. ShowDialog blocks
            // until the dialog closes.
            window.Owner = m_window;
            window.ShowDialog();
        }
    }
}
