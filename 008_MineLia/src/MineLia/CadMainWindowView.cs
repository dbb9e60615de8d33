using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using RallaVik;
using MineLia.Controls;
using Util;
using System.Windows.Input;
using Cadcontext;


namespace MineLia
{
    /// <summary>
    /// Specialized view for the CAD
    /// </summary>
    public abstract class CadMainWindowView : IMainWindowView
    {
        /// <summary>
        /// The graphics context for the CAD view.
        /// </summary>
        private CadContext3D cadContext3d;

        /// <summary>
        /// The callback functions passed to the CAD graphics context.
        /// </summary>
        private CadCallback callBackFunctions;

        /// <summary>
        /// The canvas tag for the OpenGL CAD canvas.
        /// </summary>
        private String targetAxis;

        /// <summary>
        /// The active <code>ExternalBridge</code>.
        /// </summary>
        public ExternalBridge ExternalBridge
        {
            // Set once in the constructor with a private setter, so the bridge never changes for
            // the view's lifetime.
            get; private set;
        }

        public abstract void InitExternalBridge();

        public abstract void PostApplicationStartup(Boolean shareWithPrimary, Boolean show);

        public abstract Window GetOwner();

        public abstract Dispatcher GetDispatcher();

        public abstract Boolean IsClosed();

        public abstract Boolean IsTopmost();

        public abstract Boolean Activate();

        public abstract void SetWindowStateAndSize(WindowState state, Double width, Double height, Boolean exactSize);

        public abstract void SetSize(Double width, Double height);

        public abstract Double GetWidth();

        public abstract Double GetHeight();

        public abstract Double GetLeft();

        public abstract Double GetTop();

        public abstract WindowState GetWindowState();

        /// <summary>
        /// Handle window blocked state
        /// </summary>
        /// <param name="blocked">true if blocked</param>
        public abstract void BlockingChanged(Boolean blocked);

        /// <summary>
        /// Force window to close, may ask user for confirmation
        /// </summary>
        /// <param name="mayContactServer">This window may contract the server</param>
        public abstract void ForceClose(Boolean mayContactServer);

        /// <summary>
        /// Get all framework elements of this window that should be disabled while this window blocking state is true
        /// </summary>
        /// <returns>framework UI elements</returns>
        public abstract List<FrameworkElement> GetBlockingElements();

        /// <summary>
        /// Get elements that have a shortcut in this window
        /// </summary>
        /// <returns>List of shortcut panels in this window</returns>
        public abstract List<FrameworkElement> GetViewPanels();

        /// <summary>
        /// Get views that are not closed yet, does not guarantee that they are completely initialized and that their VCE has been started
        /// </summary>
        /// <returns>List of views that are not closed yet</returns>
        public abstract List<String> GetOpenOptionalViews();

        /// <summary>
        /// Find a resource given it key.
        /// If window can't access the resource, null is returned.
        /// </summary>
        /// <param name="resourceKey">Resource key</param>
        /// <returns>Desired resource or null if the resource is not found</returns>
        public abstract Object FindResource(String resourceKey);

        /// <summary>
        /// Try to find a resource given it key.
        /// Different from <code>FindResource</code> allows for implementation which search resource dynamically 
        /// by looking in different scopes in case the current scope can't provide the resource.
        /// (For this reason implementations of this function should usually be implicitly or explicitly element bound)
        /// </summary>
        /// <param name="resourceKey">Resource key</param>
        /// <returns>Desired resource or null if the resource is not found</returns>
        public abstract Object TryFindResource(String resourceKey);

        /// <summary>
        /// Get the fullWindow <code>Grid</code> for the current view.
        /// </summary>
        /// <returns></returns>
        public abstract Grid GetFullWindowGrid();

        /// <summary>
        /// Get the ModelBuilder <code>Grid</code>.
        /// </summary>
        /// <returns></returns>
        public abstract Grid GetModelBuilderGrid();

        /// <summary>
        /// Get the Results <code>Grid</code>.
        /// </summary>
        /// <returns></returns>
        public abstract Grid GetResultsTableGrid();

        /// <summary>
        /// Get the SelectList <code>Grid</code>.
        /// </summary>
        /// <returns></returns>
        public abstract Grid GetSelectListGrid();

        /// <summary>
        /// Get the settings <code>Grid</code>.
        /// </summary>
        /// <returns></returns>
        public abstract Grid GetSettingsGrid();

        /// <summary>
        /// Get the graphics <code>Grid</code>.
        /// </summary>
        /// <returns></returns>
        public abstract Grid GetGraphicsGrid();

        /// <summary>
        /// Get the message <code>Grid</code>.
        /// </summary>
        /// <returns></returns>
        public abstract Grid GetMessageGrid();

        /// <summary>
        /// Get the progress <code>Grid</code>.
        /// </summary>
        /// <returns></returns>
        public abstract Grid GetProgressGrid();

        /// <summary>
        /// Get the log <code>Grid</code>.
        /// </summary>
        /// <returns></returns>
        public abstract Grid GetLogGrid();

        /// <summary>
        /// Get the external <code>Grid</code>.
        /// </summary>
        /// <returns></returns>
        public abstract Grid GetExternalProcessGrid();

        /// <summary>
        /// Get the "Geometry, Materials and Physics" view <code>Grid</code>
        /// </summary>
        /// <returns></returns>
        public abstract Grid GetBuilderAreaGrid();

        /// <summary>
        /// Get the "Geometry Preview" <code>Grid</code>.
        /// </summary>
        /// <returns></returns>
        public abstract Grid GetPreviewGrid();

        /// <summary>
        /// Get the "Material Picker" <code>Grid</code>.
        /// </summary>
        /// <returns></returns>
        public abstract Grid GetMaterialPickerGrid();

        /// <summary>
        /// Get the help <code>Grid</code>.
        /// </summary>
        /// <returns></returns>
        public abstract Grid GetHelpGrid();

        /// <summary>
        /// Get the helpbrowser <code>WebBrowser</code>.
        /// </summary>
        /// <returns></returns>
        public abstract WebBrowser GetHelpBrowser();

        /// <summary>
        /// Get a view with a specified <code>viewID</code>.
        /// </summary>
        /// <param name="viewID"></param>
        /// <returns></returns>
        public abstract IDesktopView GetView(String viewID);

        /// <summary>
        /// Get views starting with the specified string as view ID.
        /// </summary>
        /// <param name="viewID">View ID string</param>
        /// <returns></returns>
        public abstract IEnumerable<IDesktopView> GetViewsStartingWith(String viewID);

        /// <summary>
        /// Activate a view with a specified <code>viewID</code>.
        /// </summary>
        /// <param name="viewID"></param>
        /// <param name="operation"></param>
        /// <param name="control"></param>
        public abstract void ActivateView(String viewID, ViewUtil.ShowViewOperation operation, FrameworkElement control);

        public abstract void ShowView(String viewID, Grid grid);

        /// <summary>
        /// Show a view with a specified <code>viewID</code>.
        /// </summary>
        /// <param name="viewID"></param>
        /// <param name="grid"></param>
        /// <param name="operation"></param>
        public abstract void ShowView(String viewID, Grid grid, ViewUtil.ShowViewOperation operation);

        /// <summary>
        /// Get the active view ID as a <code>String</code>.
        /// </summary>
        /// <returns></returns>
        public abstract String GetActiveView();

        /// <summary>
        /// Get the currently active <code>DependencyObject</code>.
        /// </summary>
        /// <returns></returns>
        public abstract DependencyObject GetActiveDependencyObject();

        /// <summary>
        /// Close a view with a specified <code>viewID</code>.
        /// </summary>
        /// <param name="viewID"></param>
        public abstract void CloseView(String viewID);

        /// <summary>
        /// Request to close a view with a specified <code>viewID</code>.
        /// </summary>
        /// <param name="viewID"></param>
        public abstract void RequestClose(String viewID);

        /// <summary>
        /// Put the current view in <code>FullWindowMode</code>.
        /// </summary>
        public abstract void EnterFullWindowMode();

        public abstract void LeaveFullWindowMode(PerspectiveUtil.PerspectiveType? newPerspective);

        /// <summary>
        /// If true, cycle to next view, otherwise to the previous in the actual view set
        /// </summary>
        /// <param name="next">cycle to next</param>
        public abstract void CycleView(Boolean next);

        /// <summary>
        /// Set title of the window
        /// </summary>
        /// <param name="title">new title</param>
        public abstract void SetTitle(String title);              

        public abstract IDesktopView MakeDesktopView(String viewContainerTag, String widgetBlockingUtil, FrameworkElement content);

        /// <summary>
        /// Stays null until GetFocusControl is first called.
        /// </summary>
        public Control FocusControl { get; private set; }

        public abstract IStatusBar GetStatusBar();

        public abstract ITaskBarProgress GetTaskBarProgress();

        /// <summary>
        /// The callback is kept for every graphics context that CreateGraphicsContext later
        /// creates. ExternalBridge is created here, so it is non-null before any subclass
        /// initialisation runs.
        /// </summary>
        public CadMainWindowView(CadCallback callback) {
            this.callBackFunctions = callback;
            ExternalBridge = new ExternalBridge();
        }

        /// <summary>
        /// Only targetAxis is kept; viewTag, widgetTag and pathTag are ignored. Call this before
        /// CreateGraphicsContext, which uses targetAxis as the canvas tag.
        /// </summary>
        public void SetMainCanvasProperties(String targetAxis, String viewTag, String widgetTag, String pathTag) {
            this.targetAxis = targetAxis;
        }

        public void CreateGraphicsContext()
        {
            // The desktop tag is the empty string, so host Repaint calls from this context carry
            // an empty tag. An existing context is overwritten without being disposed here, so
            // destroy it first. CadServiceProvider.CreateInstance must already have run, because
            // the context registers itself through GetInstance.
            cadContext3d = new CadContext3D("", targetAxis, callBackFunctions);
        }

        /// <summary>
        /// Repeated calls only log after the first, because the field is nulled after disposal.
        /// </summary>
        public void DestroyGraphicsContext()
        {
            Rennetor.Logging.Logger.Log("Invoke Destroy Cad GraphicsContext");
            if (cadContext3d != null) 
            {
                cadContext3d.Dispose();
                cadContext3d = null;
            }
        }

        /// <summary>
        /// Always true; the method is not virtual, so subclasses cannot change it.
        /// </summary>
        public Boolean IsCadWindowView() {
            return true;
        }

        /// <summary>
        /// This window has no ribbon. The ribbon members below do nothing, and GetRibbonControl
        /// always returns null.
        /// </summary>
        public void StoreCurrentRibbonTab() { }

        public void RestoreCurrentRibbonTab() { }

        public void SelectRibbonTab(String name) { }

        public void UpdateRibbonIcon(FrameworkElement control, String icon)
        {
        }

        public FrameworkElement GetRibbonControl(String name)
        {
            return null;
        }

        public void FillRibbon(object nMainWindow) { }

        public void SetQuickAccessMenuItemEnable(FrameworkElement control, Boolean enabled) { }

        public void UpdateRibbonQuickAccessToolbar(object o) { }

        public void UpdateRibbonQuickAccessPosition(Boolean above) { }

        public void UpdateRibbonMinimize(Boolean minimized) { }

        /// <summary>
        /// Always reported as visible, and SetVisible ignores its argument.
        /// </summary>
        public Boolean GetVisible()
        {
            return true;
        }

        public void SetVisible(Boolean visible) { }

        public abstract void ResetDesktop();

        public abstract void SetPerspective(PerspectiveUtil.PerspectiveType? perspectiveType);    
        public abstract PerspectiveUtil.PerspectiveType? GetPerspective();

        public abstract PerspectiveUtil.PerspectiveType? GetLastPerspective();

        public abstract IPerspectiveDefinitionContainer GetPerspectiveDefinitionContainer();

        public abstract Boolean IsFullWindowPerspective();

        /// <summary>
        /// Throws on every call, so interface callers must not read the title from this view.
        /// </summary>
        public String GetTitle()
        {
            throw new Exception("Not implemented");
        }

        public void CompleteBlock(Boolean block)
        {
        }

        /// <summary>
        /// Only ClientShutdownDecision.NOT_DEFINED is accepted. Any other value throws
        /// ArgumentException before the single-argument ForceClose is reached.
        /// </summary>
        public void ForceClose(Boolean mayContactServer, ClientShutdownDecision clientShutdownDecision)
        {
            if (clientShutdownDecision != ClientShutdownDecision.NOT_DEFINED)
            {
                throw new ArgumentException("Internal error: Cad windows are not able to decide if the server should shut down or not.");
            }
            this.ForceClose(mayContactServer);
        }

        /// <summary>
        /// Closing the desktop window only releases the graphics context here; the rest is left to
        /// subclasses.
        /// </summary>
        public void CloseDesktopWindow()
        {
            DestroyGraphicsContext();
        }

        /// <summary>
        /// Returns a new empty list on each call, so callers may change it without affecting later
        /// results.
        /// </summary>
        public List<FrameworkElement> GetBlockingRibbonElements()
        {
            return new List<FrameworkElement>();
        }

        public Control GetFocusControl()
        {
            // Created on the first call and reused afterwards.
            return FocusControl ?? (FocusControl = new Control());
        }

        public abstract void ShowDialog(Window window);

        /// <summary>
        /// The view layout, icon, focus and recording members from here on do nothing for this
        /// window.
        /// </summary>
        public void MoveViewToView(String viewID, String targetViewID)
        {
        }

        public void TileView(String viewID, Boolean vertical)
        {
        }

        public void StackViews(String viewID)
        {
        }

        public void SetIcon(String icon)
        {
        }

        public void SetFallbackFocus()
        {
        }

        public void SetDisableCloseWhileBlocked(Boolean disableCloseWhileBlocked)
        {
        }

        public void SetIsRecordingCode(Boolean isRecordingCode)
        {
        }

        public void HandleDialogKeypress(object sender, KeyEventArgs e)
        {
        }

        public void AllowNextContextualTabSwitch() { }
    }
}
