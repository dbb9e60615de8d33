/*
 * Lets the rest of the client reach the desktop's main window through members only, with no
 * concrete window type. Most members either hand out WPF objects (Window, Dispatcher, Grid,
 * WebBrowser, FrameworkElement) or change window, view, perspective and ribbon state, with views
 * named by string ids. The interface holds no state and fixes no call order. Pairs such as
 * CreateGraphicsContext and DestroyGraphicsContext, or StoreCurrentRibbonTab and
 * RestoreCurrentRibbonTab, leave their sequencing to callers and implementations.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using MineLia.Controls;
using Util;

namespace MineLia
{
    /// <summary>
    /// The desktop's main window as the client drives it: its window state, its views and grids,
    /// its perspectives, the ribbon and the graphics context. CadMainWindowView is the one a CAD
    /// host shows.
    /// </summary>
    public interface IMainWindowView
    {
        /// <summary>
        /// The link to the program hosting the desktop.
        /// </summary>
        ExternalBridge ExternalBridge { get; }
        void InitExternalBridge();
        void PostApplicationStartup(Boolean shareWithPrimary, Boolean show);
        Window GetOwner();
        /// <summary>
        /// WPF objects belong to the thread of their Dispatcher and may be touched only from it, so
        /// callers on other threads reach the returned grids and controls through this Dispatcher's
        /// Invoke or BeginInvoke.
        /// </summary>
        Dispatcher GetDispatcher();
        Boolean IsClosed();
        Boolean IsTopmost();
        Boolean Activate();
        void SetWindowStateAndSize(WindowState state, Double width, Double height, Boolean exactSize);
        void SetSize(Double width, Double height);
        Double GetWidth();
        Double GetHeight();
        Double GetLeft();
        Double GetTop();
        WindowState GetWindowState();
        void BlockingChanged(Boolean blocked);
        /// <summary>
        /// A second overload further down adds a ClientShutdownDecision, so an implementation must
        /// provide both forms.
        /// </summary>
        void ForceClose(Boolean mayContactServer);
        List<FrameworkElement> GetBlockingElements();
        List<FrameworkElement> GetViewPanels();
        List<String> GetOpenOptionalViews();
        /// <summary>
        /// Named after the FrameworkElement pair, where FindResource throws on a missing key and
        /// TryFindResource returns null instead.
        /// </summary>
        Object FindResource(String resourceKey);
        Object TryFindResource(String resourceKey);
        Grid GetFullWindowGrid();
        Grid GetModelBuilderGrid();
        Grid GetResultsTableGrid();
        Grid GetSelectListGrid();
        Grid GetSettingsGrid();
        Grid GetGraphicsGrid();
        Grid GetMessageGrid();
        Grid GetProgressGrid();
        Grid GetLogGrid();
        Grid GetExternalProcessGrid();
        Grid GetBuilderAreaGrid();
        Grid GetPreviewGrid();
        Grid GetMaterialPickerGrid();
        Grid GetHelpGrid();
        WebBrowser GetHelpBrowser();
        IDesktopView GetView(String viewID);
        IEnumerable<IDesktopView> GetViewsStartingWith(String viewID);
        void ActivateView(String viewID, ViewUtil.ShowViewOperation operation, FrameworkElement control);
        /// <summary>
        /// Places a view, named by its string id, in the given Grid; the overload taking a
        /// ViewUtil.ShowViewOperation adds how it is shown, which ActivateView also takes.
        /// </summary>
        void ShowView(String viewID, Grid grid);
        void ShowView(String viewID, Grid grid, ViewUtil.ShowViewOperation operation);
        String GetActiveView();
        DependencyObject GetActiveDependencyObject();
        void CloseView(String viewID);
        void RequestClose(String viewID);
        void EnterFullWindowMode();
        /// <summary>
        /// newPerspective is nullable, as are the values of GetPerspective and GetLastPerspective,
        /// so null is a possible perspective on both sides.
        /// </summary>
        void LeaveFullWindowMode(PerspectiveUtil.PerspectiveType? newPerspective);
        void CycleView(Boolean next);
        void SetTitle(String title);
        IDesktopView MakeDesktopView(String viewContainerTag, String widgetBlockingUtil, FrameworkElement content);
        IStatusBar GetStatusBar();
        ITaskBarProgress GetTaskBarProgress();
        void SetMainCanvasProperties(String targetAxis, String viewTag, String widgetTag, String pathTag);
        void CreateGraphicsContext();
        void DestroyGraphicsContext();
        Boolean IsCadWindowView();
        void StoreCurrentRibbonTab();
        void RestoreCurrentRibbonTab();
        void SelectRibbonTab(String name);
        void UpdateRibbonIcon(FrameworkElement control, String icon);
        FrameworkElement GetRibbonControl(String name);
        /// <summary>
        /// FillRibbon and UpdateRibbonQuickAccessToolbar take plain object, so the compiler checks
        /// no argument type and the implementation has to cast what it receives.
        /// </summary>
        void FillRibbon(object nMainWindow);
        void SetQuickAccessMenuItemEnable(FrameworkElement control, Boolean enabled);
        void UpdateRibbonQuickAccessToolbar(object o);
        void UpdateRibbonQuickAccessPosition(Boolean above);
        void UpdateRibbonMinimize(Boolean minimized);
        Boolean GetVisible();
        void SetVisible(Boolean visible);
        void ResetDesktop();
        void SetPerspective(PerspectiveUtil.PerspectiveType? perspectiveType);
        PerspectiveUtil.PerspectiveType? GetPerspective();
        PerspectiveUtil.PerspectiveType? GetLastPerspective();
        IPerspectiveDefinitionContainer GetPerspectiveDefinitionContainer();
        Boolean IsFullWindowPerspective();
        String GetTitle();
        void CompleteBlock(Boolean block);
        void ForceClose(Boolean mayContactServer, ClientShutdownDecision clientShutdownDecision);
        void CloseDesktopWindow();
        List<FrameworkElement> GetBlockingRibbonElements();
        Control GetFocusControl();
        void ShowDialog(Window window);
        void MoveViewToView(String viewID, String targetViewID);
        void TileView(String viewID, Boolean vertical);
        void StackViews(String viewID);
        void SetIcon(String icon);
        void SetFallbackFocus();
        void SetDisableCloseWhileBlocked(Boolean disableCloseWhileBlocked);
        void SetIsRecordingCode(Boolean isRecordingCode);
        /// <summary>
        /// Has the KeyEventHandler signature, so it can be attached directly to a dialog's KeyDown
        /// or KeyUp event.
        /// </summary>
        void HandleDialogKeypress(object sender, KeyEventArgs e);
        void AllowNextContextualTabSwitch();
    }
}
