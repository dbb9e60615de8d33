/*
 * Applies the change sets a server sends for one desktop window to its view and keeps the window's
 * interaction state in step with that server. Init must run first: it sets the view, builds the
 * managers, the two blocking timers and the optional code editor. ApplyChanges is the main entry
 * point. It either routes a progress message or shows views, sections and widget changes; in the
 * unified perspective it parks many of these in per-container hold maps, which
 * carryOutChangesOnHold replays once another perspective is active. Block counts nested blocking
 * requests and restores the UI only when the last one is released. The rest covers the pop-up and
 * status-bar progress, focus that waits for controls to load, and starting or reconnecting the
 * backend process.
 */
namespace IxteTia
{
using global::Util;

using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Collections.Generic;
using System.Resources;
using Rennetor.NData;
using Rennetor.Command;
using Rennetor.CommunicationUtil;
using CsCustom;
using IxteTia.Controls;
using IxteTia.Bridge;
using MineLia;
using MineLia.Controls;
using RallaVik;
using Rennetor.NativeCommunication;
using Com.Rennetor.Model.Util;
using MineLia.XFileSystem;
using IxteTia.XFiles;

/// <summary>
/// Its constructor stores only the window type and the secondary flag; the view, the managers and
/// the timers come from Init.
/// </summary>
public class MainWindow
{




    #region <Attributes>
    /// <summary>
    /// Backs FirstConnect. StartJava sets it to true only while PostApplicationStartup runs on a
    /// first start, and AllowInitialModelWizard reads it.
    /// </summary>
    private bool firstConnect;

    /// <summary>
    /// Backs ModelBuilder. ApplyChanges passes each non-progress change set to it when it is not
    /// null.
    /// </summary>
    private ModelBuilder modelBuilder;



    /// <summary>
    /// The pop-up used for USER and RENNETOR progress, or null when none is open. Whenever it is
    /// closed here, AllowClose is set to true first and the field is reset to null.
    /// </summary>
    private ProgressWindow progressWindow;

    /// <summary>
    /// Keyed by view container tag and filled by viewOnHold while the unified perspective is
    /// active. There is one view per container: a newer view for the same container replaces the
    /// old one and drops what was held for it.
    /// </summary>
    private Dictionary<String, NView> viewsOnHold = new Dictionary<String, NView>();
    /// <summary>
    /// Section additions for containers whose view is held, kept in arrival order and replayed
    /// after the view in carryOutChangesOnHold.
    /// </summary>
    private Dictionary<String, List<NSectionAdded>> sectionAddedsOnHold = new Dictionary<String, List<NSectionAdded>>();
    /// <summary>
    /// Widget additions for containers whose view is held, kept in arrival order and replayed after
    /// the container's sections.
    /// </summary>
    private Dictionary<String, List<NWidgetAdded>> widgetAddedsOnHold = new Dictionary<String, List<NWidgetAdded>>();
    /// <summary>
    /// Widget changes parked per container by widgetChangeOnHoldOrFilteredOrBlocked. They are
    /// replayed last for each container, and any lists left over for containers that are not
    /// replayed directly are applied at the end.
    /// </summary>
    private Dictionary<String, List<NWidgetChange>> widgetChangesOnHold = new Dictionary<String, List<NWidgetChange>>();
    /// <summary>
    /// Containers that received a documentation card-stack change in the unified perspective. Later
    /// changes for them are dropped until carryOutChangesOnHold takes them into its replay set and
    /// empties this set.
    /// </summary>
    private HashSet<string> deadViews = new HashSet<string>();
    /// <summary>
    /// Containers whose documentation card stack was killed or removed in the latest non-progress
    /// ApplyChanges. The set is cleared before each widget-change pass, so IsViewKilled answers
    /// only for the most recent change set.
    /// </summary>
    private HashSet<string> killedViews = new HashSet<string>();

    /// <summary>
    /// Created in Init. Every progress message is posted to each listener through the dispatcher.
    /// AddCsProglevelListener adds listeners and removes each one again when its progress bar
    /// unloads.
    /// </summary>
    public ISet<IProgressListener> ProgressListeners;



    /// <summary>
    /// The IsEnabled value each ribbon element had before disableTimer disabled it. Block(false)
    /// restores these values when the last block ends and then empties the map.
    /// </summary>
    private Dictionary<System.Windows.FrameworkElement, bool> ribbonTabEnableMap = new Dictionary<System.Windows.FrameworkElement, bool>();

    /// <summary>
    /// Keyed by WidgetBinaryID. ApplyChanges adds every entry of a change set with Dictionary.Add,
    /// so an ID that is already present throws. getSourceWidgetBinaryData removes an entry when it
    /// claims it.
    /// </summary>
    public Dictionary<int, NWidgetBinaryData> UnclaimedWidgetBinaryData = new Dictionary<int, NWidgetBinaryData>();

    // progress view, used when progress info is to be shown in the main desktop instead of
    // in a separate pop-up window.
    private ProgressView progressView;

    // Special track is for selections, grid size changes and similar
    public HashSet<String> SpecialStates = new HashSet<string>();

    /// <summary>
    /// Taken from the view in Init. It is the target of TriggerFocusLost and of the keyboard focus
    /// set in TearDownGUITest.
    /// </summary>
    private Control focusControl; // keep pointer to focused control in desktop
    /// <summary>
    /// Set while RunWhenWidgetIsLoaded waits for a control's Loaded event. While it is not null,
    /// SetFocus(control, generous) refuses and TriggerFocusLost does nothing.
    /// </summary>
    private FrameworkElement controlAboutToGetFocus;
    /// <summary>
    /// SHOW_EDITOR_MESSAGE changes that arrived while blocked. runOrClearBlockedChanges applies
    /// them once the last block is released.
    /// </summary>
    private List<NWidgetChange> blockedWidgetChanges = new List<NWidgetChange>();

    // keep track of intermediary block states
    private DispatcherTimer hitTestVisibleTimer;
    /// <summary>
    /// Second blocking stage: a one-shot timer set to 1500 ms that disables the elements if the
    /// window is still blocked when it fires.
    /// </summary>
    private DispatcherTimer disableTimer;
    /// <summary>
    /// True from the first Block(true) until the Block(false) that brings blockCounter back to
    /// zero.
    /// </summary>
    private volatile bool blocked;
    /// <summary>
    /// Nesting depth of Block calls. It never goes below zero, and Reset sets it to zero without
    /// unblocking the UI.
    /// </summary>
    private volatile int blockCounter;

    /// <summary>
    /// To block saving or not.
    /// </summary>
    private static bool blockSettingsSave = false;

    /// <summary>
    /// Listens to changes in preferences.
    /// </summary>
    private DesktopPreferencesListener prefsListener;
    #endregion

    #region <Properties>
    /// <summary>
    /// tag is a string identifier for every object in the main workspace
    /// </summary>
    public string Tag
    {
        get; set;
    }

    /// <summary>
    /// tag is a string identifier for every object in the main workspace
    /// </summary>
    public string XTag
    {
        get;
        set;
    }

    public String WindowType
    {
        get; set;
    }

    /// <summary>
    /// Set only by the constructor.
    /// </summary>
    public bool IsSecondary
    {
        get; private set;
    }

    public bool BlockKeyboardShortcuts
    {
        get; set;
    }

    public bool SkipDoc
    {
        get; set;
    }

    public IMainWindowView MainView
    {
        get;
        protected set;
    }

    public bool FirstConnect
    {
        set
        {
            firstConnect = value;
        }
        get
        {
            return firstConnect;
        }
    }

    /// <summary>
    /// Not per window: it reads and writes the application-wide manager on App.DesktopApplication.
    /// Assigning it here, as StartJava and the reconnect path do, changes it for every window.
    /// </summary>
    public Rennetor.Communication.IBridgeCommandManager CommandManager
    {
        get
        {
            return App.DesktopApplication.CommandManager;
        }
        set
        {
            App.DesktopApplication.CommandManager = value;
        }
    }

    public BridgeCommonDialogManager CommonDialogManager
    {
        get;
        protected set;
    }

    public BridgeDialogViewManager DialogViewManager
    {
        get;
        protected set;
    }

    public ViewManager ViewManager
    {
        get;
        protected set;
    }

    public IxteTia.Help.HelpManager HelpManager
    {
        get;
        private set;
    }

    public WidgetUpdateManager WidgetUpdateManager
    {
        get;
        protected set;
    }

    public ModelBuilder ModelBuilder
    {
        get
        {
            return modelBuilder;
        }
        set
        {
            modelBuilder = value;
        }
    }

    public ICodeEditorModel CodeEditorModel
    {
        get; set;
    }

    public ProgressWindow ProgressWindow
    {
        get { return this.progressWindow; }
    }

    public CadOperation CadOperation
    {
        get;
        protected set;
    }

    /// <summary>
    /// On first read it is fetched from ViewManager, so ViewManager must already exist. For CAD
    /// window views, Init assigns the progress panel's view instead.
    /// </summary>
    private ProgressView ProgressView
    {
        get
        {
            if (this.progressView == null)
            {
                this.progressView = this.ViewManager.GetProgressView();
            }
            return this.progressView;
        }
        set
        {
            this.progressView = value;
        }
    }

    [Obsolete("Only valid for testing purposes")]
    public string LastTextFieldMouseDown { get; set; }

    [Obsolete("Only valid for testing purposes")]
    public string LastTextFieldMouseUp { get; set; }

    /// <summary>
    /// To block saving or not.
    /// </summary>
    public static bool BlockSettingsSave => blockSettingsSave;

    #endregion

    #region <Methods>


    /// <summary>
    /// Only stores the two values. Init must be called before any other member is used, because the
    /// view and all managers are still null until then.
    /// </summary>
    public MainWindow(string windowType, bool secondary)
    {
        this.WindowType = windowType;
        this.IsSecondary = secondary;
    }
    /// <summary>
    /// Returns the live set rather than a copy, so a caller that changes it changes which widget
    /// changes get dropped.
    /// </summary>
    public HashSet<string> GetDeadViews()
    {
        return this.deadViews;
    }

    public bool IsViewKilled(String viewContainer)
    {
        return killedViews.Contains(viewContainer);
    }

    public bool IsBlocked()
    {
        return this.blocked;
    }

    /// <summary>
    /// Comes from the view, so it is only available after Init.
    /// </summary>
    public System.Windows.Threading.Dispatcher Dispatcher
    {
        get
        {
            return this.MainView.GetDispatcher();
        }
    }

    /// <summary>
    /// The desktop utilities are handed to the view's external bridge before the view is stored.
    /// ViewManager is created before the progress lookup and the other managers.
    /// </summary>
    public void Init(IMainWindowView mainWindowView)
    {
        mainWindowView.ExternalBridge.SetDesktopUtils(new IxteTiaUtils(this));

        MainView = mainWindowView;
        ViewManager = new ViewManager(this);
        // A CAD window view gets its own progress panel, connected into the view named "progress".
        // Its ProgressView replaces the one that would otherwise be fetched lazily from
        // ViewManager.
        if (MainView.IsCadWindowView())
        {
            MainView.InitExternalBridge();
            ProgressPanel progressPanel = new ProgressPanel();
            MainView.GetView("progress").Connect(progressPanel.MainPanel);
            ProgressView = progressPanel.ProgressView;
        }
        focusControl = MainView.GetFocusControl();
        HelpManager = new IxteTia.Help.HelpManager(this);
        WidgetUpdateManager = new WidgetUpdateManager(this);
        CommonDialogManager = new BridgeCommonDialogManager(this);
        DialogViewManager = new BridgeDialogViewManager(this);
        prefsListener = new DesktopPreferencesListener(this);
        prefsListener.AddPreferenceListener();
        CadOperation = new CadOperation(MainView.GetStatusBar());
        ProgressListeners = new HashSet<IProgressListener>();
        // The first window to run Init becomes XPlayer.MainWindow; later windows do not replace
        // it.
        if (XPlayer.MainWindow == null)
        {
            XPlayer.MainWindow = this;
        }



        // First blocking stage. 300 ms after blocking starts, if still blocked, view panels and
        // blocking elements stop taking mouse hits. The Stop at the end makes the timer fire once,
        // so a block released within 300 ms leaves these properties untouched.
        hitTestVisibleTimer = new DispatcherTimer(DispatcherPriority.Normal);
        hitTestVisibleTimer.Tick += (s, e) =>
        {
            if (IsBlocked())
            {
                foreach (FrameworkElement element in MainView.GetViewPanels())
                {
                    WidgetUtil.SetBlocking(element, false, false, true, true);
                }
                foreach (FrameworkElement element in MainView.GetBlockingElements())
                {
                    element.IsHitTestVisible = false;
                }
                foreach (FrameworkElement element in MainView.GetBlockingRibbonElements())
                {
                    element.IsHitTestVisible = false;
                }
            }
            hitTestVisibleTimer.Stop();
        };
        hitTestVisibleTimer.Interval = TimeSpan.FromMilliseconds(300);
        // If still blocked after 1500 ms, this stage disables the elements. For ribbon elements it
        // records the earlier IsEnabled first, so unblocking can restore it: a tab that was
        // already disabled stays disabled afterwards.
        disableTimer = new DispatcherTimer(DispatcherPriority.Normal);
        disableTimer.Tick += (s, e) =>
        {
            if (IsBlocked())
            {
                foreach (FrameworkElement element in MainView.GetViewPanels())
                {
                    WidgetUtil.SetBlocking(element, false, true, false, true);
                }
                foreach (FrameworkElement element in MainView.GetBlockingElements())
                {
                    element.IsEnabled = false;
                }
                foreach (FrameworkElement element in MainView.GetBlockingRibbonElements())
                {
                    bool b = element.IsEnabled;
                    element.IsEnabled = false;
                    // Only the first value recorded per element is kept, so a value of false
                    // written by this timer never overwrites the real earlier state.
                    if (!ribbonTabEnableMap.ContainsKey(element))
                    {
                        ribbonTabEnableMap.Add(element, b);
                    }
                }
            }
            disableTimer.Stop();
        };
        disableTimer.Interval = TimeSpan.FromMilliseconds(1500);

        // Loads the optional code editor by reflection from bin/win64 under the root from
        // SystemUtil.GetCsRoot. If the file is absent, CodeEditorModel stays null. Any load or
        // construction failure is logged and swallowed, which is why every use of CodeEditorModel
        // checks for null.
        try
        {
            char sep = Path.DirectorySeparatorChar;
            String editorPath = SystemUtil.GetCsRoot() + sep + "bin" + sep + "win64";
            String editorDll = "CsCodeEditor.dll";
            String editorPathDll = editorPath + sep + editorDll;
            if (File.Exists(editorPathDll))
            {
                System.Reflection.Assembly assembly = System.Reflection.Assembly.LoadFrom(editorPathDll);
                Type type = assembly.GetType("CsCodeEditor.CodeEditorModel");
                // The type is constructed with this window as its only argument. If it does not
                // implement ICodeEditorModel the cast throws, and the catch below logs it.
                ICodeEditorModel cem = (ICodeEditorModel)System.Activator.CreateInstance(type, this);
                CodeEditorModel = cem;
            }

        }
        catch (Exception e)
        {
            Rennetor.Logging.Logger.Log("Could not load CSCodeEditor: " + e.Message);
        }


        // Resolves only the syntax editor assembly whose name is compared here, loading it from
        // the same bin/win64 folder. Every other name returns null, so resolution falls to other
        // handlers or fails as usual. Each Init call adds another handler.
        AppDomain.CurrentDomain.AssemblyResolve += delegate (object source, ResolveEventArgs e)
        {
            System.Reflection.AssemblyName assemblyName = new System.Reflection.AssemblyName(e.Name);
            if (assemblyName.Name == "ActiproSoftware.SyntaxEditor.Wpf")
            {
                char sep = Path.DirectorySeparatorChar;
                String basePath = SystemUtil.GetCsRoot() + sep + "bin" + sep + "win64";
                String editorDll = "ActiproSoftware.SyntaxEditor.Wpf.dll";
                String fullName = basePath + sep + editorDll;
                return System.Reflection.Assembly.LoadFrom(fullName);
            }
            return null;
        };
    }

    /// <summary>
    /// Detaches the preference listener and disposes the code editor when one was loaded.
    /// </summary>
    public void Dispose()
    {
        prefsListener.RemovePreferenceListener();
        if (CodeEditorModel != null)
        {
            CodeEditorModel.Dispose();
        }
    }

    /// <summary>
    /// Forgets all nested blocks by zeroing the counter but leaves blocked and the timers as they
    /// are. The next Block(false) then finds the counter at 0 and blocked true, so it restores the
    /// UI at once. It also closes the progress pop-up and modal dialogs and clears the progress
    /// view; reading ProgressView here may first fetch it from ViewManager.
    /// </summary>
    public void Reset()
    {
        this.blockCounter = 0;
        if (progressWindow != null)
        {
            this.progressWindow.AllowClose = true;
            this.progressWindow.Close();
            this.progressWindow = null;
        }
        if (DialogViewManager != null)
        {
            DialogViewManager.CloseAllModalDialogs();
        }
        if (this.ProgressView != null)
        {
            this.ProgressView.Clear(this);
        }
    }

    /// <summary>
    /// Counted blocking. Example: Block(true) twice gives counter 2 and blocked true, and the
    /// timers start only on the first call. Block(false) brings the counter to 1 and changes
    /// nothing; a second Block(false) brings it to 0, stops the timers, restores panels, elements
    /// and ribbon, clears blocked and runs the held editor messages. completeBlock is forwarded to
    /// the view on every call, whatever the count.
    /// </summary>
    public void Block(bool block, bool completeBlock)
    {
        bool currentBlockStatus = blocked;
        if (!block)
        {
            if (blockCounter > 0)
            {
                blockCounter--;
            }
        }
        else
        {
            blockCounter++;
        }
        // Only the change from unblocked to blocked notifies the view and starts the timers;
        // nested calls only raise the counter.
        if (block && !currentBlockStatus)
        {
            blocked = true;
            this.MainView.BlockingChanged(true);

            if (!hitTestVisibleTimer.IsEnabled)
            {
                hitTestVisibleTimer.Start();
            }
            if (!disableTimer.IsEnabled)
            {
                disableTimer.Start();
            }
        }
        else if (!block)
        {
            // The UI is restored only by the release that brings the counter to zero while
            // blocked; an extra Block(false) when not blocked only keeps the counter at zero.
            if (currentBlockStatus && blockCounter == 0)
            {
                if (hitTestVisibleTimer.IsEnabled)
                {
                    hitTestVisibleTimer.Stop();
                }
                if (disableTimer.IsEnabled)
                {
                    disableTimer.Stop();
                }
                foreach (FrameworkElement element in MainView.GetViewPanels())
                {
                    WidgetUtil.SetBlocking(element, true, true, true, true);
                }
                // Each property is written only when it differs from the value being restored.
                List<FrameworkElement> elements = MainView.GetBlockingElements();
                foreach (FrameworkElement element in elements)
                {
                    if (!element.IsHitTestVisible)
                    {
                        element.IsHitTestVisible = true;
                    }
                    if (!element.IsEnabled)
                    {
                        element.IsEnabled = true;
                    }
                }
                foreach (FrameworkElement element in MainView.GetBlockingRibbonElements())
                {
                    if (!element.IsHitTestVisible)
                    {
                        element.IsHitTestVisible = true;
                    }
                    // Ribbon elements get back the IsEnabled recorded by disableTimer. Elements
                    // that were never recorded, for example because the block ended before 1500
                    // ms, keep their current state.
                    if (ribbonTabEnableMap.ContainsKey(element))
                    {
                        bool b = ribbonTabEnableMap[element];
                        ribbonTabEnableMap.Remove(element);
                        if (element.IsEnabled != b)
                        {
                            element.IsEnabled = b;
                        }
                    }
                }
                // Drops entries for recorded elements that the view no longer lists, so none of
                // them carry over into the next block.
                ribbonTabEnableMap.Clear();

                // Cleared before runOrClearBlockedChanges, because that method only applies the
                // held messages when IsBlocked is false.
                blocked = false;
                this.MainView.BlockingChanged(false);
                runOrClearBlockedChanges();
            }
        }
        if (completeBlock)
        {
            MainView.CompleteBlock(block);
        }
    }

    /// <summary>
    /// Only elements already recorded by disableTimer are updated, and unknown elements are
    /// ignored. While blocking has an element disabled, a requested state is therefore applied when
    /// the block ends rather than now.
    /// </summary>
    public void UpdateRibbonTabEnableMap(FrameworkElement element, bool isEnabled)
    {
        if (ribbonTabEnableMap.ContainsKey(element))
        {
            ribbonTabEnableMap[element] = isEnabled;
        }
    }


    /// <summary>
    /// Binary data is registered first, so widget changes later in the same set can claim it. A set
    /// that carries progress skips the ribbon, views, sections, widgets, model builder, run action
    /// and CAD add-in data. New windows, dialogs, help, window size, new model and disconnect are
    /// handled in both cases, in that order.
    /// </summary>
    internal void ApplyChanges(NMainWindow nMainWindow, global::Util.ClientShutdownDecision clientShutdownDecision)
    {



        // Snapshot of the pending focus marker. If none was pending at the start, any marker set
        // during this pass is cleared in finally so later SetFocus calls are not refused; the
        // Loaded handler itself stays attached.
        FrameworkElement focus = controlAboutToGetFocus;
        TimerGroup timer = new TimerGroup("MainWindow.ApplyChanges");
        try
        {
            foreach (NWidgetBinaryData widgetBinaryData in nMainWindow.WidgetBinaryData)
            {
                UnclaimedWidgetBinaryData.Add(widgetBinaryData.WidgetBinaryID, widgetBinaryData);
            }
            foreach (NPerspective perspective in nMainWindow.Perspectives)
            {
                // Perspective definitions are added only for types not yet defined; an existing
                // definition is never replaced.
                if (!MainView.GetPerspectiveDefinitionContainer().PerspectiveDefinition.ContainsKey(PerspectiveUtil.String2Type(perspective.PerspectiveID)))
                {
                    PerspectiveDefinition perspectiveDefinition = IxteTia.ControlsImpl.PerspectiveFactory.createPerspectiveDefinition(perspective);
                    MainView.GetPerspectiveDefinitionContainer().PerspectiveDefinition.Add(perspectiveDefinition.Type, perspectiveDefinition);
                }
            }

            // Perspective setup and the APPLICATION_PERSPECTIVE and MAIN_MACHINE_SCREEN_SIZE
            // changes are handled only when the view is the concrete MainWindowView.
            if (MainView is IxteTia.ControlsImpl.MainWindowView)
            {
                ((IxteTia.ControlsImpl.MainWindowView)MainView).PerspectiveHandler.InitPerspectives(nMainWindow.Perspectives);
                foreach (NWidgetChange wc in nMainWindow.WidgetChanges)
                {
                    if (wc.GetChangeType() == NWidgetChange.ChangeType.APPLICATION_PERSPECTIVE)
                    {
                        PerspectiveUtil.PerspectiveType perspectiveType = PerspectiveUtil.String2Type(wc.GetValue());
                        if (perspectiveType == PerspectiveUtil.PerspectiveType.APPLICATION)
                        {
                            ((IxteTia.ControlsImpl.MainWindowView)MainView).PerspectiveHandler.UpdateApplicationPerspective(wc.Perspective);
                        }
                    }
                    else if (wc.GetChangeType() == NWidgetChange.ChangeType.MAIN_MACHINE_SCREEN_SIZE)
                    {
                        // Replies with the primary screen's working area, which is the screen
                        // minus docked bars such as the taskbar.
                        System.Drawing.Rectangle workingArea = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea;
                        CommandManager.Run(new ScreenSizeCommand(this, workingArea.Width, workingArea.Height));
                    }
                }
            }

            if (nMainWindow.StatusBar != null && MainView.GetStatusBar() != null)
            {
                MainView.GetStatusBar().Update(NDataToExternalDataConverter.ToData(nMainWindow.StatusBar));
            }

            // In the progress branch every target is updated through Dispatcher.BeginInvoke, so
            // the updates run after this call returns, in the order they were posted.
            NProgressInfo prog = nMainWindow.Progress;
            if (prog != null)
            {
                if (this.ProgressView != null)
                {
                    Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)(() => this.ProgressView.Update(this, prog)));
                }

                Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)(() => this.UpdateProgressWindow(prog)));
                // The foreach variable is fresh in each iteration in current C#, so each posted
                // action calls its own listener.
                foreach (IProgressListener l in this.ProgressListeners)
                {
                    Dispatcher.BeginInvoke(DispatcherPriority.Normal,
               (Action)(() => l.ProgressUpdate(prog)));
                }

            }
            else
            {
                // The ribbon is rebuilt only when tabs arrive or ForceNewRibbon is set; an empty
                // ribbon without the flag leaves the current one in place.
                if (nMainWindow.Ribbon != null && (nMainWindow.Ribbon.Tabs.Count > 0 || nMainWindow.Ribbon.ForceNewRibbon))
                {
                    timer.Start("FillRibbon");
                    MainView.FillRibbon(nMainWindow);
                    timer.StopLast();
                }

                timer.Start("RemoveCards");
                // Cards are removed before views are shown and widgets updated.
                WidgetUpdateManager.RemoveCards(nMainWindow.WidgetChanges);
                timer.StopLast();

                foreach (NView view in nMainWindow.Views)
                {
                    // A held view is neither shown nor reported now. ViewShownCommand goes only
                    // for views shown here, not for held views shown later by
                    // carryOutChangesOnHold.
                    if (!viewOnHold(view))
                    {
                        timer.Start("ShowView");
                        ViewManager.ShowView(view);
                        if (view.RunPostShow)
                        {
                            CommandManager.Run(new ViewShownCommand(this, view.ViewTag, view.RunPostShowBlocking));
                        }
                        timer.StopLast();
                    }
                }



                // A change set carries at most one section and one widget addition. Each is
                // applied now, or parked when its container's view is held.
                if (nMainWindow.SectionAdded != null && !addSectionOnHold(nMainWindow.SectionAdded))
                {
                    timer.Start("SectionAdded");
                    ViewManager.AddSection(nMainWindow.SectionAdded);
                    timer.StopLast();
                }

                if (nMainWindow.WidgetAdded != null && !addWidgetOnHold(nMainWindow.WidgetAdded))
                {
                    timer.Start("AddWidget");
                    ViewManager.AddWidget(nMainWindow.WidgetAdded);
                    timer.StopLast();
                }

                killedViews.Clear();
                if (nMainWindow.WidgetChanges.Count > 0)
                {
                    List<NWidgetChange> filteredWidgetChanges = new List<NWidgetChange>();
                    foreach (NWidgetChange widgetChange in nMainWindow.WidgetChanges)
                    {
                        // Binary data is claimed before filtering, so even a change that is then
                        // held or dropped uses up its entry.
                        if (widgetChange.WidgetBinaryData != null)
                        {
                            Object widgetBinaryData = getSourceWidgetBinaryData(widgetChange.WidgetBinaryData);
                            widgetChange.SourceWidgetBinaryData = widgetBinaryData;
                        }

                        if (!widgetChangeOnHoldOrFilteredOrBlocked(widgetChange))
                        {
                            filteredWidgetChanges.Add(widgetChange);
                        }
                    }
                    timer.Start("UpdateWidgets");
                    WidgetUpdateManager.UpdateWidgets(filteredWidgetChanges);
                    timer.StopLast();
                }

                // Replays held items after the current changes. It does nothing while the unified
                // perspective is still active.
                carryOutChangesOnHold(timer);

                timer.Start("ModelBuilder");
                if (ModelBuilder != null)
                {
                    ModelBuilder.ApplyChanges(nMainWindow);
                }
                timer.StopLast();


                if (nMainWindow.RunAction != null)
                {
                    timer.Start("RunAction " + nMainWindow.RunAction.ActionTag);
                    RunActionCommand runActionCommand = new RunActionCommand(this, nMainWindow.RunAction.ActionTag,
                        null, null,
                        null, null,
                        nMainWindow.RunAction.Blocking, null, false, false);
                    // Sent in seconds: a LastRenderTimeMs of 250 gives 0.25.
                    runActionCommand.AddParameter("LastRenderTime", (0.001 * Canvas3D.LastRenderTimeMs));
                    CommandManager.Run(runActionCommand);
                    timer.StopLast();
                }



                // Forwarded only when a command is present, with IntMatrix turned into an array.
                if (nMainWindow.CadAddinData != null && nMainWindow.CadAddinData.Command != null)
                {
                    this.MainView.ExternalBridge.HandleServerCommand(nMainWindow.CadAddinData.Command, nMainWindow.CadAddinData.Parameters, nMainWindow.CadAddinData.IntMatrix.ToArray());
                }
            }


            if (nMainWindow.NewWindowType != null)
            {
                // "RUNAPPLICATION" starts a test run. Any other type opens a secondary window with
                // the views listed in that type's desktop preferences file.
                if (nMainWindow.NewWindowType.Equals("RUNAPPLICATION"))
                {
                    CommandManager.Run(new TestRunApplicationCommand(this));
                }
                else
                {
                    CommandManager.Run(new NewSecondaryWindowCommand(this, nMainWindow.NewWindowType, IxteTia.PerspectiveHandler.GetOpenViews(IxteTia.PerspectiveHandler.GetDesktopPrefsFile(nMainWindow.NewWindowType))));
                }
            }
            if (nMainWindow.DialogContent != null)
            {
                timer.Start("DialogContent");
                // The dialog view window is created at once, but handling it is posted to the
                // dispatcher. It receives the whole WidgetChanges list of this set, including
                // changes already applied above.
                if (nMainWindow.DialogContent.IsDialogView())
                {
                    DialogViewWindow dialogView = DialogViewManager.CreateDialogViewWindow(nMainWindow.DialogContent.DialogView.View);


                    Dispatcher.BeginInvoke(DispatcherPriority.Normal,
               (Action)(() => DialogViewManager.HandleClientDialog(dialogView, nMainWindow.DialogContent, nMainWindow.WidgetChanges)));

                }
                else
                {
                    Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)(() => CommonDialogManager.HandleClientDialog(null, nMainWindow.DialogContent, null)));
                }
                timer.StopLast();
            }
            if (nMainWindow.HelpInfo != null)
            {
                HelpManager.GetContextHelp(nMainWindow.HelpInfo.RefreshOnly, false, "", nMainWindow.HelpInfo.SynchWithHelpInThisWindow);
            }

            // Maximize and an explicit size can both apply. Maximize goes first with -1 sizes, and
            // a non-negative size then sets the Normal state, so the size wins.
            if (nMainWindow.Maximize)
            {
                MainView.SetWindowStateAndSize(System.Windows.WindowState.Maximized, -1, -1, true);
            }
            // Zero counts as a size; a negative width or height skips resizing.
            if (nMainWindow.Width >= 0 && nMainWindow.Height >= 0)
            {
                MainView.SetWindowStateAndSize(WindowState.Normal, nMainWindow.Width, nMainWindow.Height, nMainWindow.ExactSize);
            }

            if (nMainWindow.NewModel)
            {
                CommandManager.Run(new ModelReplacedCommand(this));
            }

            // Reconnection. In single-process mode, reconnecting goes through the connect window
            // on the dispatcher. Otherwise the old manager is told to drop its graphics, and the
            // restart waits for the graphics-disconnect event.
            if (nMainWindow.DisconnectInfo != null)
            {
                Rennetor.Communication.IBridgeCommandManager oldMgr = CommandManager;
                if (CommandManager.SingleProcess)
                {
                    Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)(() =>
                    {
                        // We run the command without try and catch so Java can catch errors from it.
                        ConnectToServer(new IConnectWindowApplyOperation[] {
                            new ConnectApplyOperation(),
                            new CloseJavaApplyOperation(CommandManager, new InitializeApplyOperation(nMainWindow.DisconnectInfo, App.DesktopApplication.WindowMode == ApplicationWindowMode.SINGLE)) },
                            new AbortedConnectCommand(nMainWindow.DisconnectInfo));
                        // If connecting left a null manager, the old one is put back and told that
                        // the connect was aborted.
                        if (CommandManager.IsNull())
                        {
                            CommandManager = oldMgr;
                            CommandManager.Run(new AbortedConnectCommand(nMainWindow.DisconnectInfo));
                        }
                        else
                        {
                            // The model is reopened only when a new manager replaced the old one
                            // and the disconnect info names a model path.
                            if (nMainWindow.DisconnectInfo.ModelPath != "" && CommandManager != oldMgr)
                            {
                                CommandManager.Run(new OpenModelCommand(this, nMainWindow.DisconnectInfo.ModelPath, null, true));
                            }
                        }
                    }));
                }
                else
                {
                    // This runs only once the server has processed DisconnectGraphicsCommand. The
                    // graphics context destroyed below is made again (a CAD window view's too), the
                    // old manager is exited and disposed, and temporary files are removed, before
                    // a new backend is started. CAD window views do not start a new backend here.
                    App.DesktopApplication.GraphicsDisconnectEventHandlers += delegate ()
                    {
                        // Runs from the graphics-disconnect event, after the server has handled
                        // DisconnectGraphicsCommand; the graphics context destroyed below is then
                        // created again.
                        MainView.CreateGraphicsContext();
                        oldMgr.RunAndWait(new ExitCommand(clientShutdownDecision));
                        oldMgr.Dispose();
                        App.DesktopApplication.FileManager.RemoveTemporaryFiles();
                        if (!MainView.IsCadWindowView())
                        {
                            StartJava(false, App.jvmArgs, nMainWindow.DisconnectInfo, oldMgr);
                        }
                    };
                    // Destroy view handles before disconnecting...
                    MainView.DestroyGraphicsContext();
                    // And then disconnect graphics...
                    oldMgr.Run(new CloseAllTemporaryViewsCommand());
                    // Disposes on the old manager; the graphics-disconnect command must be the
                    // last command sent on it.
                    oldMgr.Run(new Rennetor.Command.DisposeCommand());
                    // This should not create a new manager. It should recreate the graphics hardware.
                    // If a new model is to be opened, then that must be handled differently.
                    oldMgr.Run(new DisconnectGraphicsCommand());
                    // Note! It is important that there is no new command put here.
                    // The server has to handle this so the protocol still works.
                }
            }
        }
        finally
        {
            // Timing is stopped and logged even when applying throws.
            timer.Stop();
            TimerUtil.GetInstance().UpdateLog(timer, "\n");
            if (focus == null)
            {
                controlAboutToGetFocus = null;
            }
        }
    }

    /// <summary>
    /// Each ID can be claimed once: the entry is removed, so a second call with the same ID returns
    /// null. A value of a single zero byte means null; any other value is deserialized. Only the
    /// argument's ID is used.
    /// </summary>
    public Object getSourceWidgetBinaryData(NWidgetBinaryData widgetBinaryData)
    {
        if (UnclaimedWidgetBinaryData.ContainsKey(widgetBinaryData.WidgetBinaryID))
        {
            NWidgetBinaryData claimed = UnclaimedWidgetBinaryData[widgetBinaryData.WidgetBinaryID];
            UnclaimedWidgetBinaryData.Remove(widgetBinaryData.WidgetBinaryID);
            byte[] valueArray = claimed.Value;
            if (valueArray.Length == 1 && valueArray[0] == 0)
            {
                return null;
            }
            return Rennetor.CommunicationUtil.DataTypeSerializer.Deserialize(valueArray);
        }
        return null;
    }

    /// <summary>
    /// In the unified perspective every view is held instead of shown, except the fullwindow,
    /// helpview, settings and properties containers. A second view for the same container replaces
    /// the first and drops what was held for it; additions that arrive later in the same set attach
    /// to the new view.
    /// </summary>
    private bool viewOnHold(NView view)
    {
        PerspectiveUtil.PerspectiveType? perspective = MainView.GetPerspective();
        if (perspective == PerspectiveUtil.PerspectiveType.UNIFIED && perspective != null
            && !"fullwindow".Equals(view.ViewContainer) && !"helpview".Equals(view.ViewContainer)
            && !"settings".Equals(view.ViewContainer) && !"properties".Equals(view.ViewContainer))
        {
            if (viewsOnHold.ContainsKey(view.ViewContainer))
            {
                viewsOnHold.Remove(view.ViewContainer);
                sectionAddedsOnHold.Remove(view.ViewContainer);
                widgetAddedsOnHold.Remove(view.ViewContainer);
                widgetChangesOnHold.Remove(view.ViewContainer);
            }
            viewsOnHold.Add(view.ViewContainer, view);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Parks the section only when its container's view is held. A section for a container with no
    /// held view is applied at once, even in the unified perspective.
    /// </summary>
    private bool addSectionOnHold(NSectionAdded sectionAdded)
    {
        if (viewsOnHold.ContainsKey(sectionAdded.ViewContainer))
        {
            if (!sectionAddedsOnHold.ContainsKey(sectionAdded.ViewContainer))
            {
                sectionAddedsOnHold.Add(sectionAdded.ViewContainer, new List<NSectionAdded>());
            }
            sectionAddedsOnHold[sectionAdded.ViewContainer].Add(sectionAdded);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Parks the widget only when its container's view is held. Otherwise false is returned and the
    /// caller adds the widget directly.
    /// </summary>
    private bool addWidgetOnHold(NWidgetAdded widgetAdded)
    {
        if (viewsOnHold.ContainsKey(widgetAdded.ViewContainer))
        {
            if (!widgetAddedsOnHold.ContainsKey(widgetAdded.ViewContainer))
            {
                widgetAddedsOnHold.Add(widgetAdded.ViewContainer, new List<NWidgetAdded>());
            }
            widgetAddedsOnHold[widgetAdded.ViewContainer].Add(widgetAdded);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Runs only when the perspective is not unified; a null perspective counts as not unified. The
    /// containers to replay are the held views plus the dead views. Each container is handled in
    /// turn: show the view, add its sections, add its widgets, apply its changes.
    /// </summary>
    private void carryOutChangesOnHold(TimerGroup timer)
    {
        PerspectiveUtil.PerspectiveType? perspective = MainView.GetPerspective();
        if (!(perspective == PerspectiveUtil.PerspectiveType.UNIFIED && perspective != null))
        {
            HashSet<string> allContainers = new HashSet<string>();
            foreach (String container in viewsOnHold.Keys)
            {
                allContainers.Add(container);
            }

            foreach (String container in deadViews)
            {
                allContainers.Add(container);
            }
            // Emptied before replaying, so changes for these containers are no longer dropped by
            // the filter.
            deadViews.Clear();

            try
            {
                foreach (String container in allContainers)
                {
                    if (viewsOnHold.ContainsKey(container))
                    {
                        timer.Start("ShowView");
                        ViewManager.ShowView(viewsOnHold[container]);
                        timer.StopLast();
                    }
                    if (sectionAddedsOnHold.ContainsKey(container))
                    {
                        foreach (NSectionAdded sectionAdded in sectionAddedsOnHold[container])
                        {
                            timer.Start("SectionAdded");
                            ViewManager.AddSection(sectionAdded);
                            timer.StopLast();
                        }
                    }
                    if (widgetAddedsOnHold.ContainsKey(container))
                    {
                        foreach (NWidgetAdded widgetAdded in widgetAddedsOnHold[container])
                        {
                            timer.Start("WidgetAdded");
                            ViewManager.AddWidget(widgetAdded);
                            timer.StopLast();
                        }
                    }
                    if (widgetChangesOnHold.ContainsKey(container))
                    {
                        timer.Start("UpdateWidgets");
                        WidgetUpdateManager.UpdateWidgets(widgetChangesOnHold[container]);
                        timer.StopLast();
                        // Removed so the loop below does not apply the same list a second time.
                        widgetChangesOnHold.Remove(container);
                    }
                }
                // Whatever remains belongs to containers that are neither held nor dead, for
                // example "modeltree" changes held in the unified perspective.
                if (widgetChangesOnHold.Values.Count > 0)
                {
                    List<List<NWidgetChange>> widgetChanges = new List<List<NWidgetChange>>();
                    foreach (List<NWidgetChange> changes in widgetChangesOnHold.Values)
                    {
                        List<NWidgetChange> copyChanges = new List<NWidgetChange>(changes);
                        widgetChanges.Add(copyChanges);
                    }
                    foreach (List<NWidgetChange> changes in widgetChanges)
                    {
                        timer.Start("UpdateWidgets");
                        WidgetUpdateManager.UpdateWidgets(changes);
                        timer.StopLast();
                    }
                }
            }
            finally
            {
                // Cleared even when replaying throws, so a failure drops the remaining held items
                // instead of keeping them for the next pass.
                viewsOnHold.Clear();
                sectionAddedsOnHold.Clear();
                widgetAddedsOnHold.Clear();
                widgetChangesOnHold.Clear();
            }
        }
    }

    /// <summary>
    /// Returns true when a change must not be applied now. Example in the unified perspective: a
    /// documentation NEW_CARD_STACK for container "x" marks "x" dead and is held. A later change of
    /// any other kind for "x" is then dropped and never held. When the perspective changes, only
    /// the held card-stack change is replayed.
    /// </summary>
    private bool widgetChangeOnHoldOrFilteredOrBlocked(NWidgetChange widgetChange)
    {
        bool dead = NWidgetChange.WidgetType.DOCUMENTATION_T.Equals(widgetChange.GetWidgetType())
            && MainView.GetPerspective() == PerspectiveUtil.PerspectiveType.UNIFIED
            && MainView.GetPerspective() != null
            && !"fullwindow".Equals(widgetChange.ViewContainer)
            && !"settings".Equals(widgetChange.ViewContainer)
            && !"properties".Equals(widgetChange.ViewContainer)
            && !"helpview".Equals(widgetChange.ViewContainer)
            && !"documentationview".Equals(widgetChange.ViewContainer)
            && !ViewManager.IsDialogContainer(widgetChange.ViewContainer)
            && (NWidgetChange.ChangeType.NEW_CARD_STACK.Equals(widgetChange.GetChangeType())
            || NWidgetChange.ChangeType.MODIFIED_CARD_STACK.Equals(widgetChange.GetChangeType())
            || NWidgetChange.ChangeType.REMOVED_CARD_STACK.Equals(widgetChange.GetChangeType())
            || NWidgetChange.ChangeType.KILLED_CARD_STACK.Equals(widgetChange.GetChangeType()));

        if (dead)
        { // all these messages hold no point unless the gui is visible
          // switch back to an active perspective
            deadViews.Add(widgetChange.ViewContainer);
        }
        else
        {
            if (deadViews.Contains(widgetChange.ViewContainer))
            { // don't do changes for dead views. if gui is unified live, clear dead
                // A dropped change is not parked, so carryOutChangesOnHold never replays it.
                return true;
            }
            if (widgetChange.GetChangeType() == NWidgetChange.ChangeType.SHOW_EDITOR_MESSAGE && IsBlocked())
            { // don't add messages to get this ugly
                // Parked in blockedWidgetChanges instead of the hold maps; Block(false) applies it
                // when the last block ends.
                blockedWidgetChanges.Add(widgetChange);
                return true;
            }
            // A documentation kill or remove that is not dead records its container in
            // killedViews, and the change is still applied.
            if (NWidgetChange.WidgetType.DOCUMENTATION_T == widgetChange.GetWidgetType())
            {
                if (NWidgetChange.ChangeType.KILLED_CARD_STACK == widgetChange.GetChangeType()
                    || NWidgetChange.ChangeType.REMOVED_CARD_STACK == widgetChange.GetChangeType())
                {
                    killedViews.Add(widgetChange.ViewContainer);
                }
            }
        }

        // Dead changes, changes for containers with a held view, and "modeltree" changes in the
        // unified perspective are parked per container.
        if (dead || viewsOnHold.ContainsKey(widgetChange.ViewContainer)
            || (MainView.GetPerspective() == PerspectiveUtil.PerspectiveType.UNIFIED
            && "modeltree".Equals(widgetChange.ViewContainer)))
        {
            if (!widgetChangesOnHold.ContainsKey(widgetChange.ViewContainer))
            {
                widgetChangesOnHold.Add(widgetChange.ViewContainer, new List<NWidgetChange>());
            }
            widgetChangesOnHold[widgetChange.ViewContainer].Add(widgetChange);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Runs only when nothing is blocking. The stored list is copied and emptied before
    /// UpdateWidgets, so the applied batch is not the stored list.
    /// </summary>
    private void runOrClearBlockedChanges()
    {
        if (blockedWidgetChanges.Count > 0 && !IsBlocked())
        {
            List<NWidgetChange> changes = new List<NWidgetChange>(blockedWidgetChanges);
            blockedWidgetChanges.Clear();
            WidgetUpdateManager.UpdateWidgets(changes);
        }
    }

    /// <summary>
    /// Routes progress by target. USER and RENNETOR use the pop-up window and the taskbar. TEXT
    /// updates named controls in a view. Any other target closes a non-RENNETOR pop-up, and shows
    /// the progress in the status bar (STATUS_BAR) or hides it there.
    /// </summary>
    private void UpdateProgressWindow(NProgressInfo info)
    {
        ITaskBarProgress taskBarProgress = MainView.GetTaskBarProgress();
        // The pop-up is closed and rebuilt when progress switches between USER and RENNETOR, or
        // when FullCloseUserProgress asks to close it.
        if (info.ProgressTarget() == ProgressTarget.USER || info.ProgressTarget() == ProgressTarget.RENNETOR)
        {
            if (this.progressWindow != null && (this.progressWindow.CurrentTarget != info.ProgressTarget() || info.FullCloseUserProgress))
            {
                if (this.progressWindow != null)
                {
                    this.progressWindow.AllowClose = true;
                    this.progressWindow.Close();
                    this.progressWindow = null;
                }
            }

            if (info.FullCloseUserProgress)
            {
                if (taskBarProgress != null)
                {
                    taskBarProgress.HidePrimaryProgress();
                }
            }
            else
            {
                // Set when a modal dialog view or client dialog keeps the pop-up from opening; the
                // taskbar then still shows the progress.
                bool unableToShowProgress = false;

                bool cancelVisible = info.CancelEnabled && info.CancelVisible;
                bool[] detailLevelsEnabled = info.DetailLevelEnabled;
                if (this.progressWindow == null)
                {
                    // A new pop-up opens only when no modal dialog view and no client common
                    // dialog is showing.
                    if (!DialogViewManager.HasModalDialog() && !CommonDialogManager.IsShowingClientDialog)
                    {
                        this.progressWindow = new ProgressWindow(this);
                        this.progressWindow.Title = info.WindowTitle;
                        this.progressWindow.Owner = MainView.GetOwner();
                        this.progressWindow.Message.Text = info.Message;
                        // A negative Work means an indeterminate bar, and the value is left
                        // unchanged.
                        this.progressWindow.Progress.IsIndeterminate = info.Work < 0;
                        if (info.Work >= 0)
                        {
                            this.progressWindow.Progress.Value = info.Work;
                        }
                        this.progressWindow.Cancel.Visibility = cancelVisible ? Visibility.Visible : Visibility.Collapsed;
                        this.progressWindow.Cancel.Content = info.CancelTooltip;

                        this.progressWindow.CurrentTarget = info.ProgressTarget();
                        if (info.ProgressTarget() == ProgressTarget.RENNETOR)
                        {
                            // Counts the leading run of enabled detail levels and stops at the
                            // first false: {true, true, false, true} gives 2, and a null array
                            // gives 0.
                            int shownLevels = 0;
                            while (detailLevelsEnabled != null && shownLevels < detailLevelsEnabled.Length && detailLevelsEnabled[shownLevels])
                            {
                                shownLevels++;
                            }
                            this.progressWindow.SetShownRennetorProgressLevels(shownLevels);
                            // FakeModal shows the RENNETOR window modelessly. Otherwise it is
                            // shown through MainView.ShowDialog.
                            if (info.FakeModal)
                            {
                                this.progressWindow.Show();
                            }
                            else
                            {
                                MainView.ShowDialog(this.progressWindow);
                            }
                        }
                        else
                        {
                            // A USER pop-up shows only the first string of detail level 1, and
                            // grows to a height of 300 when that level is shown.
                            bool level1Visible = detailLevelsEnabled != null
                                && detailLevelsEnabled.Length > 1 && detailLevelsEnabled[1];
                            this.progressWindow.Details.Visibility = level1Visible ?
                    Visibility.Visible : Visibility.Collapsed;
                            this.progressWindow.Details.Text = level1Visible ? info.DetailLevels[1][0] : "";
                            if (level1Visible)
                            {
                                this.progressWindow.Height = 300;
                            }
                            MainView.ShowDialog(this.progressWindow);
                        }
                    }
                    else
                    {
                        unableToShowProgress = true;
                    }
                }
                else
                {
                    // An open RENNETOR pop-up keeps its bar visible and goes indeterminate for a
                    // negative Work.
                    if (info.ProgressTarget() == ProgressTarget.RENNETOR)
                    {
                        this.progressWindow.Progress.IsIndeterminate = info.Work < 0;
                        if (info.Work >= 0)
                        {
                            this.progressWindow.Progress.Value = info.Work;
                        }
                        int shownLevels = 0;
                        while (detailLevelsEnabled != null && shownLevels < detailLevelsEnabled.Length && detailLevelsEnabled[shownLevels])
                        {
                            shownLevels++;
                        }
                        this.progressWindow.SetShownRennetorProgressLevels(shownLevels);
                    }
                    else
                    {
                        // An open USER pop-up hides its bar for a negative Work instead of going
                        // indeterminate, and its height switches between 300 and 200.
                        this.progressWindow.Progress.Visibility = info.Work >= 0 ?
                            Visibility.Visible : Visibility.Hidden;
                        this.progressWindow.Progress.Value = info.Work;
                        bool level1Visible = detailLevelsEnabled != null && detailLevelsEnabled.Length > 1
                            && detailLevelsEnabled[1];
                        this.progressWindow.Details.Visibility = level1Visible ?
                           Visibility.Visible : Visibility.Collapsed;
                        this.progressWindow.Details.Text = level1Visible ? info.DetailLevels[1][0] : "";
                        this.progressWindow.Height = level1Visible ? 300 : 200;
                    }
                    this.progressWindow.Message.Text = info.Message;
                    this.progressWindow.Cancel.Visibility = cancelVisible ?
                            Visibility.Visible : Visibility.Collapsed;
                    this.progressWindow.Cancel.Content = info.CancelTooltip;
                }
                // The taskbar is hidden only when no pop-up exists and no dialog prevented one.
                // Otherwise it shows Work as a fraction: 45 gives 0.45, and a negative value gives
                // 0.
                if (taskBarProgress != null)
                {
                    if (this.progressWindow == null && !unableToShowProgress)
                    {
                        taskBarProgress.HidePrimaryProgress();
                    }
                    else
                    {
                        taskBarProgress.SetPrimaryProgress(Math.Max(0.0, 0.01 * info.Work));
                    }
                }
            }
        }
        else if (info.ProgressTarget() == ProgressTarget.TEXT)
        {
            // TEXT progress updates a bar found by PWPathTag and a label found by the single
            // DetailHeaders entry, both in PWViewContainer. Controls of any other type are
            // ignored.
            FrameworkElement progBarItem = this.ViewManager.GetLogicalControl(info.PWPathTag, info.PWViewContainer);
            if (progBarItem is ProgressBar)
            {
                ProgressBar progBar = (ProgressBar)progBarItem;
                progBar.Value = info.Work;
            }

            if (info.Message != null && info.DetailHeaders != null && info.DetailHeaders.Length == 1)
            {
                String progLabelTag = info.DetailHeaders[0];
                FrameworkElement progLabelItem = this.ViewManager.GetLogicalControl(progLabelTag, info.PWViewContainer);

                if (progLabelItem is TextBlock)
                {
                    TextBlock progLabel = (TextBlock)progLabelItem;
                    progLabel.Text = info.Message;
                }
            }

            if (taskBarProgress != null)
            {
                taskBarProgress.HidePrimaryProgress();
            }
        }
        else
        {
            // The cast gives null for any other status bar implementation; then only the USER
            // pop-up handling below applies.
            ControlsImpl.StatusBar statusBar = MainView.GetStatusBar() as ControlsImpl.StatusBar;
            if (statusBar != null && info.ProgressTarget() == ProgressTarget.STATUS_BAR && !info.FullCloseUserProgress)
            {
                // Work is clamped at 0 and truncated: 37.8 shows as 37, and -1 as 0.
                statusBar.ShowProgress((int)Math.Max(0, info.Work));
                statusBar.SetCancel(info.CancelVisible, info.CancelEnabled, null, info.CancelTooltip, info.WindowTitle);
                statusBar.ProgressMessage(info.Message);
            }
            else if (statusBar != null)
            {
                statusBar.HideProgress();
            }
            // A RENNETOR pop-up is kept open when progress of another target arrives. Only a USER
            // pop-up is closed here.
            if (this.progressWindow != null && this.progressWindow.CurrentTarget != ProgressTarget.RENNETOR)
            {
                this.progressWindow.AllowClose = true;
                this.progressWindow.Close();
                this.progressWindow = null;
                if (taskBarProgress != null)
                {
                    taskBarProgress.HidePrimaryProgress();
                }
            }
        }
    }

    /// <summary>
    /// The matching views are copied into a list before any of them is closed.
    /// </summary>
    public void PrepareConnectToServer()
    {
        // clear the application editor views
        // We can't reconnect to dead tags!
        List<MineLia.IDesktopView> apps = new List<MineLia.IDesktopView>(MainView.GetViewsStartingWith("application_editor_view"));
        foreach (MineLia.IDesktopView viewToClose in apps)
        {
            MainView.CloseView(viewToClose.GetViewContainerTag());
        }
    }

    /// <summary>
    /// First start: no disconnect info and no previous manager.
    /// </summary>
    public void StartJava(bool devPlugins, List<String> jvmArgs)
    {
        StartJava(devPlugins, jvmArgs, null, null);
    }
    /// <summary>
    /// Replaces the application-wide manager and connects it with RunAndWait. With both cluster
    /// properties "on", it returns right after connecting. Otherwise each window is prepared,
    /// properties and preferences are initialized, a graphics-init handler is registered, and the
    /// first InitializeGraphicsCommand is sent, which leads to that handler.
    /// </summary>
    public void StartJava(bool devPlugins, List<String> jvmArgs, NDisconnectInfo disconnectInfo,
        Rennetor.Communication.IBridgeCommandManager oldMgr)
    {
        CommandManager = new Rennetor.JavaCommunication.JavaBridgeCommandManager(
            new Rennetor.Communication.ICommandAnswerHandler[] {
                new DesktopAnswerHandler(App.DesktopApplication),
                new Rennetor.CommunicationUtil.CommonCommandAnswerHandler(App.DesktopApplication.FileManager,
    CadOperation) },
            new Rennetor.Communication.IClientBlocker[] { new DesktopBlocker(App.DesktopApplication),
                new Rennetor.Communication.CommonClientBlocker() },
            new DesktopCommunicationErrorHandler(this, App.DesktopApplication),
            devPlugins, jvmArgs);
        CommandManager.Server = null;
        CommandManager.RunAndWait(new Rennetor.Command.ConnectCommand());
        if (SystemUtil.GetProperty("cs.cluster") == "on" && SystemUtil.GetProperty("cs.clusterexit") == "on")
        {
            return;
        }
        foreach (MainWindow window in App.DesktopApplication.WindowManager)
        {
            window.PrepareConnectToServer();
        }

        CommandManager.RunAndWait(new Rennetor.Command.InitializeSystemPropertiesCommand());
        CommandManager.RunAndWait(new Rennetor.Command.InitializePreferencesCommand());
        // Added with += on every call and run when the application raises its graphics-init event.
        // It sends the second InitializeGraphicsCommand, then InitializeCommand, then the third
        // InitializeGraphicsCommand built from that answer.
        App.DesktopApplication.GraphicsInitEventHandlers += delegate ()
        {
            InitializeGraphicsCommand initializeGraphicsCommand = new InitializeGraphicsCommand(2, TextRenderer.CsTextRenderer.GetAllFontFamilyNames(), null, null, false);
            CommandManager.RunAndWait(initializeGraphicsCommand);
            InitializeCommand initializeCommand = new InitializeCommand(true, null, new string[0], new string[0], disconnectInfo);
            Rennetor.NData.CommandAnswer commandAnswer = CommandManager.RunAndWait(initializeCommand);
            CommandManager.RunAndWait(new InitializeGraphicsCommand(3, null,
                commandAnswer.ObjectToSelectAfterGraphicsInit, Tag, commandAnswer.NewModelInDesktopAfterGraphicsInit == "True"));
            // Reconnect with a new manager: reopen the model path if one is set, otherwise resend
            // the current and last perspectives. Any other case takes the startup path.
            if (disconnectInfo != null && CommandManager != oldMgr)
            {
                if (disconnectInfo.ModelPath != "")
                {
                    CommandManager.Run(new OpenModelCommand(this, disconnectInfo.ModelPath, null, true));
                }
                else
                {
                    CommandManager.RunAndWait(new PerspectiveCommand(this, MainView.GetPerspective().ToString(), MainView.GetLastPerspective().ToString()));
                }
            }
            else
            {
                // True only on a first start, and only while PostApplicationStartup runs; finally
                // resets it even if that call throws.
                FirstConnect = disconnectInfo == null;
                try
                {
                    MainView.PostApplicationStartup(false, initializeCommand.MainDesktopVisible);
                }
                finally
                {
                    FirstConnect = false;
                }
                CommandManager.RunAndWait(new PerspectiveCommand(this, MainView.GetPerspective().ToString(), MainView.GetLastPerspective().ToString()));
            }

            // A command-line file is opened only when cs.client is "off" or unset. Clearing
            // cs.open afterwards lets AllowInitialModelWizard see no pending file.
            String[] cmlString = SystemUtil.GetCommandLineFilename();
            if (cmlString != null && SystemUtil.GetProperty("cs.client", "off").Equals("off"))
            {
                CommandManager.Run(new OpenModelCommand(this, cmlString[0], cmlString[1], false));
                SystemUtil.ClearProperty("cs.open");
                SystemUtil.ClearProperty("cs.edit");
                SystemUtil.ClearProperty("cs.run");
            }

            // The preferences check runs only on a first start.
            if (disconnectInfo == null)
            {
                // clean the settings, then load
                CommandManager.Run(new PrefsErrorCheckCommand());
            }
            // Every window that shows the help view gets its help refreshed.
            foreach (MainWindow window in App.DesktopApplication.WindowManager)
            {
                if (window.HelpManager.IsShowingHelpView)
                {
                    CommandManager.Run(new RefreshHelpCommand(window));
                }
            }

            // Test hooks: INITIALIZED is printed when cs.treportinitialized has any value, and the
            // test runner is signalled when cs.testrun is "true".
            if (SystemUtil.GetProperty("cs.treportinitialized") != null)
            {
                Console.Out.WriteLine("INITIALIZED");
            }
            if (SystemUtil.GetProperty("cs.testrun", "").Equals("true"))
            {
                App.TestRunnerWaitHandle.Set();
            }
        };
        CommandManager.RunAndWait(new InitializeGraphicsCommand(1, null, null, null, false));
    }

    public void ConnectToServer()
    {
        // Plain connect dialog with no apply operations, shown modally over the owner window.
        ConnectWindow connectWindow = new ConnectWindow();
        connectWindow.Owner = MainView.GetOwner();
        connectWindow.MainWindow = this;
        MainView.ShowDialog(connectWindow);
    }

    public void ConnectToServer(IConnectWindowApplyOperation[] applyOperations, AbortedConnectCommand abortConnectCommand)
    {

        ConnectWindow connectWindow = new ConnectWindow(applyOperations, abortConnectCommand);

        connectWindow.Owner = MainView.GetOwner();
        connectWindow.MainWindow = this;
        // Test runs skip the dialog and connect at once, using the server given by system
        // properties and the cs.user property.
        if (SystemUtil.IsRunningTest())
        {
            DoAutomaticReconnect(connectWindow);
        }
        else
        {
            MainView.ShowDialog(connectWindow);
        }
    }

    private static void DoAutomaticReconnect(ConnectWindow window)
    {
        window.Connect(CsServerLocator.fromSystemProperties(), SystemUtil.GetProperty("cs.user"), null);
    }

    /// <summary>
    /// True only while FirstConnect is set, which is during startup on a first connect, and only
    /// when no cs.open file is pending.
    /// </summary>
    public bool AllowInitialModelWizard()
    {
        return (SystemUtil.GetProperty("cs.open") == null && FirstConnect);
    }

    /// <summary>
    /// Names that contain a dot are deleted as files; the others are deleted as directories with
    /// their contents. Each failure is ignored, and the static flag then blocks saving settings for
    /// every window in the process.
    /// </summary>
    public void RevertToFactorySettings()
    {
        String[] settings = { "mainwindow.xml", "formeditor.xml", "methodeditor.xml", "rennetor.prefs", "workspace" };
        foreach (String setting in settings)
        {
            try
            {
                String fileName = Path.Combine(SystemUtil.getSettingsDirName(), setting);
                if (setting.Contains("."))
                {
                    File.Delete(fileName);
                }
                else
                {
                    Directory.Delete(fileName, true);
                }
            }
            catch (Exception)
            {
                // Errors ignored.
            }
        }
        blockSettingsSave = true;
    }


    internal void SetPerspective(PerspectiveUtil.PerspectiveType? perspectiveType)
    {
        MainView.SetPerspective(perspectiveType);
    }

    public void EnterFullWindowMode()
    {
        MainView.EnterFullWindowMode();
    }

    public void LeaveFullWindowMode(PerspectiveUtil.PerspectiveType? newPerspective)
    {
        MainView.LeaveFullWindowMode(newPerspective);
    }

    /// <summary>
    /// Sets focus on control no matter what. It temporarily sets the Focusable property of control to true.
    /// </summary>
    /// <param name="control">Control element to focus on.</param>
    /// <returns>True on success, false on failure to focus.</returns>
    public bool ForceFocus(FrameworkElement control)
    {
        // Returns false while the owner window is not loaded. Focusable is restored in finally,
        // whatever doSetFocus returns.
        if (!MainView.GetOwner().IsLoaded)
        {
            return false;
        }
        bool focusable = control.Focusable;
        try
        {
            control.Focusable = true;
            return doSetFocus(control);
        }
        finally
        {
            control.Focusable = focusable;
        }
    }


    /// <summary>
    /// Tries a strict pass, then a generous one. The two differ only for a ScrollViewer whose
    /// content takes no focus: the strict pass gives up, while the generous pass goes on to focus
    /// the ScrollViewer itself.
    /// </summary>
    public bool SetFocus(FrameworkElement control)
    {
        if (!MainView.GetOwner().IsLoaded)
        {
            return false;
        }
        if (SetFocus(control, false))
        {
            return true;
        }
        return SetFocus(control, true);
    }

    /// <summary>
    /// Refuses while another control is waiting to load. It returns true as soon as this control or
    /// a descendant accepts focus; container types that find nothing fall through to focusing the
    /// control itself.
    /// </summary>
    bool SetFocus(FrameworkElement control, bool generous)
    {
        if (controlAboutToGetFocus != null)
        {
            return false;
        }
        // Some containers need special handling.
        // Panels inclusivel toolbars
        bool isDone = false;
        // Children that are not toolbars or tool bar stacks are tried first; toolbars and names
        // ending in "_toolBarStack" come after them.
        if (control is Panel)
        {
            Panel panel = control as Panel;
            foreach (FrameworkElement child in panel.Children)
            {
                if (child is SimpleToolBar)
                {
                    continue; // do toolbar last, there can be problems with focus
                }
                if (child.Name != null && child.Name.EndsWith("_toolBarStack"))
                {
                    continue; // do stack last
                }
                if (SetFocus(child, generous))
                {
                    return true;
                }
            }
            foreach (FrameworkElement child in panel.Children)
            {
                if (child is SimpleToolBar || (child.Name != null && child.Name.EndsWith("_toolBarStack")))
                { // do toolbar last
                    if (SetFocus(child, generous))
                    {
                        return true;
                    }
                }
            }
        }
        // Section
        else if (control is Section)
        {
            // Tries the section grid when expanded, then the header site, then the expander. This
            // branch always returns its own result.
            Section section = control as Section;
            if (section.SectionExpander.IsExpanded
                && SetFocus(WidgetUtil.FindLogicalNode(section, "SectionGrid"), generous))
            {
                return true;
            }
            // Content not shown, maybe header controls should get the focus?
            object headerSite = WidgetUtil.GetChildControl(section, "HeaderSite");
            if (headerSite is FrameworkElement)
            {
                return SetFocus(headerSite as FrameworkElement, generous);
            }
            return SetFocus(WidgetUtil.FindLogicalNode(section, "SectionExpander"), generous);
        }
        // Scroll viewer
        else if (control is ScrollViewer)
        {
            ScrollViewer scroll = control as ScrollViewer;
            FrameworkElement scrollContent = scroll.Content as FrameworkElement;
            bool scrollFocus = scrollContent != null && SetFocus(scrollContent, generous);
            if (scrollFocus || !generous)
            {
                return scrollFocus;
            }
        }
        // StyledTextArea
        else if (control is StyledTextArea)
        {
            UserControl textArea = control as UserControl;
            if (SetFocus(textArea.Content as FrameworkElement, generous))
            {
                return true;
            }
        }
        // Text area
        else if (control is TextArea)
        {
            TextArea globalArea = control as TextArea;
            if (SetFocus(globalArea.TextAreaBox as FrameworkElement, generous))
            {
                return true;
            }
        }
        // Text box
        else if (control is NonGrowingTextBox)
        {
            TextBox box = (control as NonGrowingTextBox).TextField;
            if (SetFocus(box as FrameworkElement, generous))
            {
                return true;
            }
        }
        else if (control is ICodeArea)
        {
            UserControl ca = control as UserControl;
            if (SetFocus(ca.Content as FrameworkElement, generous))
            {
                return true;
            }
        }
        else if (control is SimpleToolBar)
        {
            SimpleToolBar toolBar = control as SimpleToolBar;
            if (SetFocus(toolBar.Content as FrameworkElement, generous))
            {
                return true;
            }
        }
        else if (control is MultiTreeView)
        {
            MultiTreeView treeView = control as MultiTreeView;
            // Always returns true, because the work waits until the tree loads. If no item has
            // focus and none is selected, the first item is selected and then the lowest selected
            // item is focused.
            RunWhenWidgetIsLoaded(treeView, () =>
            {
                if (treeView.inFocus != null)
                {
                    SetFocus(treeView.inFocus, generous);
                }
                else
                {
                    if (treeView.Items.Count > 0)
                    {
                        if (treeView.SelectedItems.Count == 0)
                        {
                            List<String> toSelect = new List<String>();
                            toSelect.Add(((TreeViewItemModel)treeView.Items[0]).Tag);
                            ((MultiTreeViewModel)treeView.DataContext).SetSelection(toSelect, true, true);
                        }
                        if (treeView.SelectedItems.Count > 0)
                        {
                            SetFocus(treeView.SelectedItems.Min, generous);
                        }
                    }
                }
            });
            return true;
        }
        else if (control is System.Windows.Controls.Primitives.Selector && !(control is System.Windows.Controls.ComboBox) && !(control is TabPane))
        {
            // Some other selector
            FrameworkElement selected = ((System.Windows.Controls.Primitives.Selector)control).SelectedItem as FrameworkElement;
            if (selected != null && selected.Focusable)
            {
                return SetFocus(selected);
            }
        }
        else if (control is ModelTree)
        {
            ModelTree modelTree = control as ModelTree;
            if (modelTree.Tree != null && modelTree.Tree.inFocus != null)
            {
                return SetFocus(modelTree.Tree.inFocus, generous);
            }
        }
        else if (control is Table)
        {
            Table table = control as Table;
            if (table.MainGrid != null)
            {
                return SetFocus(table.MainGrid, generous);
            }
        }
        else if (control is CheckBorderPanel)
        {
            CheckBorderPanel panel = control as CheckBorderPanel;
            if (panel.BorderCheckBox.Focusable && SetFocus(panel.BorderCheckBox, generous))
            {
                return true;
            }
            if (panel.PanelContent is FrameworkElement)
            {
                FrameworkElement elem = panel.PanelContent as FrameworkElement;
                if (elem.Focusable && SetFocus(elem, generous))
                {
                    return true;
                }
            }
        }
        // Just focus it
        if (!isDone && control.Focusable && control.IsEnabled)
        {
            return doSetFocus(control);
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Runs the action at once if the control is loaded. Otherwise it marks the control as waiting,
    /// and a one-time Loaded handler detaches itself, clears the mark and runs the action. Only one
    /// control can be marked, so the last call wins.
    /// </summary>
    void RunWhenWidgetIsLoaded(FrameworkElement control, Action doOnLoad)
    {
        if (control.IsLoaded)
        {
            doOnLoad();
        }
        else
        {
            controlAboutToGetFocus = control;
            RoutedEventHandler loadedHandler = null;
            loadedHandler = (s, e) =>
            {
                control.Loaded -= loadedHandler;
                controlAboutToGetFocus = null;
                doOnLoad();
            };
            control.Loaded += loadedHandler;
        }
    }

    /// <summary>
    /// Returns true even when the control is Hidden or Collapsed and nothing gets focus, so a true
    /// result only ends the search in SetFocus.
    /// </summary>
    private bool doSetFocus(FrameworkElement control)
    {
        if (control.Visibility == Visibility.Visible)
        {
            RunWhenWidgetIsLoaded(control, () => control.Focus());
        }
        return true;
    }


    public void TriggerFocusLost()
    {
        TriggerFocusLost(true, false);
    }
    /// <summary>
    /// Skipped while a control is waiting to load. The code editor is told whether this is an undo
    /// or redo only for the duration of the call, and finally resets it.
    /// </summary>
    public void TriggerFocusLost(bool restoreFocus, bool isUndoRedo)
    {
        if (controlAboutToGetFocus == null)
        {
            try
            {
                if (CodeEditorModel != null)
                {
                    CodeEditorModel.SetIsUndoRedoOperation(isUndoRedo);
                }
                WidgetUtil.TriggerFocusLost(focusControl, restoreFocus);
            }
            finally
            {
                if (CodeEditorModel != null)
                {
                    CodeEditorModel.SetIsUndoRedoOperation(false);
                }
            }
        }
    }

    public void TearDownGUITest()
    {
        Keyboard.Focus(focusControl);
    }

    /// <summary>
    /// Canvases are always disposed, for every view tag. Unless silent, the focus falls back, focus
    /// loss is triggered when help closes in full-window mode, and the server is told the view
    /// closed.
    /// </summary>
    internal void CloseDesktopView(IDesktopView desktopView, bool silent)
    {
        this.DisposeCanvases(desktopView, null);
        if (!silent)
        {
            this.MainView.SetFallbackFocus();
            if (this.MainView.IsFullWindowPerspective() && "helpview".Equals(desktopView.GetViewContainerTag()))
            {
                this.TriggerFocusLost();
            }
            this.CommandManager.Run(new OpenCloseViewCommand(this, desktopView.GetViewContainerTag(), desktopView.BlockingClosing()));
        }
    }

    /// <summary>
    /// The view must implement ICanvasCacheContainer, or the cast throws. A null viewTag is what
    /// CloseDesktopView passes.
    /// </summary>
    internal void DisposeCanvases(IDesktopView desktopView, string viewTag)
    {
        ((ICanvasCacheContainer)desktopView).GetCanvasCache().DisposeCanvases(viewTag);
    }

    /// <summary>
    /// Subscribe to updates from the DetailLevels array of the NProgressInfo that the server sends.
    /// It only subscribes to detailLevel at csProgressLevel.
    /// </summary>
    /// <param name="progBar"> the progress bar to update </param>
    /// <param name="csProgressLevel"> detailLevel to subscribe to</param>
    /// <param name="progressMessageLabel"> the label for message (info about progress) </param>
    public void AddCsProglevelListener(ProgressBar progBar, int csProgressLevel, TextBlock progressMessageLabel)
    {
        // Error handling if the index is negative
        if (csProgressLevel < 0)
            return;

        // A negative level is ignored. The listener is removed when the bar unloads and is not
        // added again if the bar reloads.
        IProgressListener progListener = new ProgbarUpdater(progBar, csProgressLevel, progressMessageLabel);
        ProgressListeners.Add(progListener);

        // it's important to remove the listener from the set of listeners when the control (ProgressBar) is removed
        progBar.Unloaded += (s, e) => ProgressListeners.Remove(progListener);
    }

    /// <summary>
    /// Subscribe to updates from the DetailLevels array of the NProgressInfo that the server sends.
    /// It only subscribes to detailLevel at csProgressLevel.
    /// </summary>
    /// <param name="progBar"> the progress bar to update </param>
    /// <param name="csProgressLevel"> detailLevel to subscribe to </param>
    /// <param name="csProgLabelTag"> the label of the tag that is associated with a text block. The text block must
    /// exist at the time you call this method</param>
    public void AddCsProglevelListener(ProgressBar progBar, int csProgressLevel, String csProgLabelTag)
    {
        // Error handling if the index is negative
        if (csProgressLevel < 0)
            return;

        // Same as the other overload, but the label is looked up by tag on the first update
        // instead of being passed in.
        IProgressListener progListener = new ProgbarUpdater(progBar, csProgressLevel, csProgLabelTag);
        ProgressListeners.Add(progListener);

        // need to remove the listener from the set of listeners when the control (ProgressBar) is removed
        progBar.Unloaded += (s, e) => ProgressListeners.Remove(progListener);
    }

    /// <summary>
    /// Keeps progress information and updates it through the update method
    /// </summary>
    private class ProgbarUpdater : IProgressListener
    {
        /// <summary>
        /// The bar being updated. ProgressUpdate checks that it is not null and loaded before
        /// touching it.
        /// </summary>
        private System.Windows.Controls.ProgressBar toUpd;

        /// <summary>
        /// Index into DetailLevelEnabled and DetailLevels of each progress message.
        /// </summary>
        private int progLevel;
        private TextBlock progLabel;
        /// <summary>
        /// Used only when no label was passed in. Once the label is found by this tag, it is cached
        /// in progLabel.
        /// </summary>
        private string progLabelTag;

        public ProgbarUpdater(System.Windows.Controls.ProgressBar toUpd, int progLevel, System.Windows.Controls.TextBlock progLabel)
        {
            this.toUpd = toUpd;
            this.progLevel = progLevel;
            this.progLabel = progLabel;
        }

        public ProgbarUpdater(System.Windows.Controls.ProgressBar toUpd, int progLevel, string progLabelTag)
        {
            this.toUpd = toUpd;
            this.progLevel = progLevel;
            this.progLabelTag = progLabelTag;
        }

        /// <summary>
        /// An empty message clears the tooltip. A label given by tag is searched in the bar
        /// parent's visual tree; when it is not found, the search repeats on the next update.
        /// </summary>
        private void Update(double progValue, string message)
        {
            toUpd.Value = progValue;
            toUpd.ToolTip = "".Equals(message) ? null : message;
            if (progLabel != null)
            {
                progLabel.Text = message;
            }
            else if (progLabelTag != null)
            {
                FrameworkElement control = WidgetUtil.FindVisualNode(toUpd.Parent, progLabelTag);
                if (control is TextBlock)
                {
                    progLabel = control as TextBlock;
                    progLabel.Text = message;
                }
            }
        }

        /// <summary>
        /// Updates only for STATUS_BAR messages whose level is enabled and present. Element 0 of
        /// the level is the message and element 1 the value text. Other targets leave the bar as it
        /// is.
        /// </summary>
        public void ProgressUpdate(NProgressInfo info)
        {
            if (toUpd != null && toUpd.IsLoaded)
            {
                ProgressTarget pt = info.ProgressTarget();
                if (pt == ProgressTarget.STATUS_BAR && info.DetailLevelEnabled.Length > progLevel
                    && info.DetailLevelEnabled[progLevel] && info.DetailLevels.Count > progLevel)
                {
                    string progContent = info.DetailLevels[progLevel][1];
                    string progMessage = info.DetailLevels[progLevel][0];
                    // Keeps only digits and dots: "45.5%" becomes "45.5" and parses as 45.5. A
                    // text that does not parse leaves progValue at 0.
                    string progCleared = System.Text.RegularExpressions.Regex.Replace(progContent, "[^0-9.]", "");

                    double progValue = 0;
                    Double.TryParse(progCleared, out progValue);
                    Update(progValue, progMessage);
                }
                else if (pt == ProgressTarget.STATUS_BAR || pt == ProgressTarget.NONE)
                {
                    // STATUS_BAR without this level, or NONE, resets the bar to 0 and clears the
                    // message.
                    Update(0.0, "");
                }
            }
        }
    }


    #endregion
}



}
