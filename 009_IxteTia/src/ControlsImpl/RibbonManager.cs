/*
 * Builds and updates a WPF ribbon from backend menu models and keeps it in step with the backend
 * and the user's preferences. FillRibbon routes each top-level NMenu by its tag to the application
 * menu, the quick access toolbar, that toolbar's customize button or a tab, and each tab is filled
 * section by section with buttons, split buttons and menu buttons. Drop-down contents are fetched
 * on demand with a GetContextMenuCommand that is run synchronously, and so are tabs that become
 * visible while still empty; clicks go out through WidgetUtil.RunAction. Shared state covers the
 * per-button quick access enable map, the stored tab selection with its restore flag, the
 * accelerator map filled during tooltip setup, and a mute flag for the minimize watcher that
 * OnLoad attaches and Dispose removes. The application menu must already exist, through
 * ensureApplicationMenuCreated, before FillRibbon runs.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Controls.Primitives;
using System.Windows.Controls.Ribbon;
using System.Windows.Input;
using System.Windows.Media;
using Rennetor.Command;
using Rennetor.NData;
using RallaVik;
using IxteTia.Bridge;
using IxteTia.XFiles;
using IxteTia.XFiles.XML;
using IxteTia.Controls;
using IxteTia.Help;
using MineLia;
using Media = System.Windows.Media;
using Microsoft.Win32;
using RibbonControls = System.Windows.Controls.Ribbon;
using Icons = System.Windows.Media.Imaging;
using Command = Rennetor.Command.BridgeCommand;
using RibbonMenuButton = System.Windows.Controls.Ribbon.RibbonMenuButton;
using Orientation = System.Windows.Controls.Orientation;
using Communication.Communication.DocClient;

namespace IxteTia.ControlsImpl
{
    /// <summary>
    /// Owns one ribbon control for its whole life. The contextual tab groups are added once, in the
    /// constructor, while tabs, menus and the quick access toolbar are rebuilt on every FillRibbon
    /// call and refreshed lazily afterwards.
    /// </summary>
    public class RibbonManager
    {
        public const bool UPPER_CASE_RIBBON_TABS = false;

        /// <summary>
        /// Click counter for the develop tab's remote doc button; its value modulo 6 picks the next
        /// entry of that button's topic list.
        /// </summary>
        private int drCtr = 0;

        /// <summary>
        /// Per quick access button record of the enabled state the backend last asked for, plus
        /// whether the button may stay enabled while the whole toolbar is disabled. Keeping this
        /// apart from the control's IsEnabled lets the toolbar be switched off and back on without
        /// losing each button's own state.
        /// </summary>
        private class QuickAccessEnabledState
        {
            internal bool IsReallyEnabled;
            internal bool AllowsEnableWhileToolBarDisabled;
            internal QuickAccessEnabledState(bool isReallyEnabled, bool allowsEnableWhileToolBarDisabled)
            {
                IsReallyEnabled = isReallyEnabled;
                AllowsEnableWhileToolBarDisabled = allowsEnableWhileToolBarDisabled;
            }
        }

        /// <summary>
        /// Toolbar-wide switch for the quick access buttons. A button shows as enabled only when
        /// its stored IsReallyEnabled is true and either this flag or its
        /// AllowsEnableWhileToolBarDisabled is true.
        /// </summary>
        private bool IsQuickAccessToolBarEnabled = true;
        /// <summary>
        /// Keyed by the button's Name. CreateQuickAccessToolBar rebuilds it, and there a repeated
        /// name makes Dictionary.Add throw; the enable methods read it and throw
        /// KeyNotFoundException for a control that was not added there.
        /// </summary>
        private Dictionary<string, QuickAccessEnabledState> QuickAccessToolBarEnableStates = new Dictionary<string, QuickAccessEnabledState>();

        /// <summary>
        /// First part of every WidgetPath built here, and the context passed to each
        /// GetContextMenuCommand.
        /// </summary>
        public const string MAINCORETOOLBAR = "maincoretoolbar";
        public const string FILEMENU = "mainfilemenu";
        /// <summary>
        /// Used both as a top-level menu tag in FillRibbon and as the name prefix, after the
        /// context type, that GetControl routes to the quick access toolbar.
        /// </summary>
        public const string QUICKMENU = "quickmenu";
        public const string QUICKCUSTOM = "quickcustom";
        public const string RIBBONCONTEXTMENU = "ribboncontextmenu";

        public const string MAINMENU = "mainmenu";

        public const string APPLICATION_MENU = "application_menu%";
        public const string APPLICATION_TOOLBAR = "application_toolbar";
        public const string APPLICATION_TAB = "application_tab%";
        /// <summary>
        /// When any top-level menu carries this tag, FillRibbon skips the menu tagged FILEMENU, so
        /// this one fills the application menu instead.
        /// </summary>
        public const string APPLICATION_FILEMENU = "application_filemenu";

        /// <summary>
        /// Paired by index with CONTEXTUALTITLES. The constructor makes one contextual tab group
        /// per entry, so both arrays must keep the same length and order; for example, index 0
        /// gives a group named plottools whose header is the localized text for Plot_tools.
        /// </summary>
        private readonly string[] CONTEXTUALTABS = new string[] {
            "plottools",
            "reporttools",
            "viewtools",
            "designFeature",
            "designFeaturePair",
            "designProperty",
            "designComponent"
        };

        private readonly string[] CONTEXTUALTITLES = new string[] {
            "Plot_tools",
            "Report_tools",
            "View_tools",
            "Feature",
            "Pair_feature",
            "Property",
            "Component[model]"
        };

        private readonly MainWindow mainWindow;
        private readonly MainWindowView mainWindowView;
        private RibbonControls.Ribbon ribbon;

        /// <summary>
        /// Name of the tab saved by StoreCurrentSelection, or null when no CsRibbonTab was
        /// selected; RestoreCurrentSelection does nothing while it is null.
        /// </summary>
        private string selectedTab;
        private string applicationMenuTag;
        /// <summary>
        /// Set by a tab's visibility handler when the saved tab becomes hidden, and cleared by
        /// RestoreCurrentSelection, which only reselects while it is true.
        /// </summary>
        private bool restoreSelectedTab = false;

        /// <summary>
        /// While true, minimizeChanged ignores IsMinimized changes, so changes made in code are not
        /// written back to the preference.
        /// </summary>
        private bool minimizeMute = false;

        /// <summary>
        /// True when the last FillRibbon produced at least one visible tab; otherwise FillRibbon
        /// keeps the ribbon minimized.
        /// </summary>
        internal bool HasOpenTabs = false;
        /// <summary>
        /// One-shot permission for a contextual tab to select itself when it becomes visible. The
        /// next visibility change of any contextual tab, whether it is shown or hidden, resets the
        /// flag to false.
        /// </summary>
        internal bool AllowNextContextualTabSwitch;

        /// <summary>
        /// The ribbon's actions by their accelerator (as "Ctrl+Shift+S"), each with its control.
        /// </summary>
        internal readonly Dictionary<string, Tuple<Control, NAction>> Accelerators = new Dictionary<string, Tuple<Control, NAction>>();

        /// <summary>
        /// Order matters: the contextual tab groups must exist before FillRibbon creates tabs. The
        /// selection and context menu handlers are attached to the ribbon once, here, because
        /// FillRibbon clears only the ribbon's items.
        /// </summary>
        public RibbonManager(MainWindow mainWindow, MainWindowView mainWindowView, RibbonControls.Ribbon ribbon)
        {
            this.mainWindow = mainWindow;
            this.mainWindowView = mainWindowView;
            this.ribbon = ribbon;

            // The loop bound comes from CONTEXTUALTABS, and CONTEXTUALTITLES is read with the same
            // index, so it must not be the shorter array.
            for (int i = 0; i < CONTEXTUALTABS.Count(); i++)
            {
                String text = FlLocale.getString(CONTEXTUALTITLES[i], true);
                addTabGroup(CONTEXTUALTABS[i], text);
            }

            addEventHandlers();
            AddRibbonContextMenu(ribbon);
        }

        /// <summary>
        /// Finds a widget by name, picking the container from the name's prefix. Quick access names
        /// search the toolbar, the bare QUICKMENU name returns the toolbar itself, file menu names
        /// search the application menu, and anything else searches the tabs. Returns null when
        /// nothing matches or when there is no application menu. A name that starts with
        /// Toolbarquickmenu goes to the toolbar, because the enum value converts to its member
        /// name.
        /// </summary>
        public FrameworkElement GetControl (string name)
        {
            // Quick access toolbar items are named with the Toolbar (or quick access menu button)
            // context prefix plus QUICKMENU, so this prefix routes the search to the toolbar
            // instead of the tabs.
            if (name.StartsWith(((NAction.ActionContextType)NAction.ActionContextType.Toolbar).ToString() + QUICKMENU)
                    || name.StartsWith(NAction.ActionContextType.quickaccessmenubutton.ToString() + QUICKMENU))
            {
                return WidgetUtil.FindLogicalNode(ribbon.QuickAccessToolBar, name);
            }
            // Checked after the prefix tests, so only the exact name returns the toolbar object; a
            // longer name without a context prefix falls through to the tabs.
            if (name == QUICKMENU)
            {
                return ribbon.QuickAccessToolBar;
            }
            // File menu names are accepted with and without the Toolbar prefix, for both the plain
            // and the application file menu; names starting with mainfilemenu and names starting
            // with Toolbarmainfilemenu both search the application menu.
            if (name.StartsWith(((NAction.ActionContextType)NAction.ActionContextType.Toolbar).ToString() + FILEMENU) || name.StartsWith(FILEMENU)
                    || name.StartsWith(((NAction.ActionContextType)NAction.ActionContextType.Toolbar).ToString() + APPLICATION_FILEMENU) || name.StartsWith(APPLICATION_FILEMENU))
            {
                if (ribbon.ApplicationMenu != null)
                { 
                    return WidgetUtil.FindLogicalNode(ribbon.ApplicationMenu, name);
                }
                return null;
            }
            else
            {
                return GetControlInTabs(name);
            }
        }

        /// <summary>
        /// Returns the first logical descendant with the given name (or the widget name made of
        /// that path tag), searching tabs in ribbon order; if a name occurs in more than one tab,
        /// the earlier tab wins.
        /// </summary>
        private FrameworkElement GetControlInTabs(string name)
        {
            // OfType skips ribbon items that are not CsRibbonTab, and the order of ribbon.Items
            // decides which match is returned first.
            foreach (CsRibbonTab tab in ribbon.Items.OfType<CsRibbonTab>())
            {
                FrameworkElement element = WidgetUtil.FindLogicalNode(tab, name);
                if (element != null)
                    return element;
            }
            return null;
        }

        /// <summary>
        /// Gives the ribbon an empty application menu. A menu without a KeyTip is treated as one
        /// made with temporary set, so it is dropped and rebuilt; a menu that has a KeyTip is kept
        /// and only emptied, which also keeps its Loaded and DropDownOpened handlers. For example,
        /// a call with true makes a menu without a KeyTip, and a later call with false replaces it
        /// with one that has the F key tip and the image handler.
        /// </summary>
        public void ensureApplicationMenuCreated(bool temporary)
        {
            if (ribbon.ApplicationMenu != null && ribbon.ApplicationMenu.KeyTip == null)
            {
                ribbon.ApplicationMenu = null;
            }
            if (ribbon.ApplicationMenu == null)
            {
                RibbonApplicationMenu ribbonApplicationMenu = new RibbonApplicationMenu();
                if (!temporary)
                {
                    // A ribbon key tip, so pressing Alt and then F opens the menu; having a key
                    // tip is also what marks the menu as permanent for later calls.
                    ribbonApplicationMenu.KeyTip = "F";
                    // The template parts that ReplaceApplicationMenuImage edits exist only once
                    // the menu is loaded, so the edit waits for Loaded.
                    ribbonApplicationMenu.Loaded += new RoutedEventHandler(ApplicationMenu_Loaded);
                }
                ribbon.ApplicationMenu = ribbonApplicationMenu;
            }
            else
            {
                ribbon.ApplicationMenu.Items.Clear();
            }
        }

        private void ApplicationMenu_Loaded(object sender, RoutedEventArgs e)
        {
            ReplaceApplicationMenuImage();
        }

        /// <summary>
        /// Lets callers change IsMinimized without minimizeChanged writing the preference. It must
        /// be switched back to false afterwards, as FillRibbon does around its own change.
        /// </summary>
        public void MuteMinimizeListener(bool mute)
        {
            minimizeMute = mute;
        }

        /// <summary>
        /// IsMinimized is watched through DependencyPropertyDescriptor.AddValueChanged, which keeps
        /// the handler until Dispose calls RemoveValueChanged for the same ribbon.
        /// </summary>
        public void OnLoad()
        {
            DependencyPropertyDescriptor.FromProperty(RibbonControls.Ribbon.IsMinimizedProperty, typeof(RibbonControls.Ribbon)).AddValueChanged(ribbon, minimizeChanged);
        }

        public void Dispose()
        {
            DependencyPropertyDescriptor.FromProperty(RibbonControls.Ribbon.IsMinimizedProperty, typeof(RibbonControls.Ribbon)).RemoveValueChanged(ribbon, minimizeChanged);
        }

        /// <summary>
        /// Stores the new minimized state as the general.custom.minimizeribbon preference through a
        /// SetPreferenceCommand. It does so only when not muted and only when the value differs
        /// from the stored one, so a change that matches the preference queues no command.
        /// </summary>
        private void minimizeChanged(object o, EventArgs args)
        {
            bool value = ribbon.IsMinimized;

            if (!minimizeMute && Preferences.GetInstance().GetBoolean("general.custom.minimizeribbon") != value)
            {
                Command setRibbonMinimizePref = new SetPreferenceCommand("general.custom.minimizeribbon", value);
                mainWindow.CommandManager.Run(setRibbonMinimizePref);
            }
        }

        /// <summary>
        /// Edits the application menu's template by child position: grid child 0 is taken as the
        /// menu's toggle button and child 2 as its popup, and any missing or mismatched part ends
        /// the method silently. The popup holds a second toggle button that exists only once the
        /// popup has opened, so that one is edited from an Opened handler.
        /// </summary>
        private void ReplaceApplicationMenuImage()
        {
            RibbonApplicationMenu ribbonApplicationMenu = ribbon.ApplicationMenu;
            if (VisualTreeHelper.GetChildrenCount(ribbonApplicationMenu) == 0)
            {
                return;
            }
            Grid grid = VisualTreeHelper.GetChild(ribbonApplicationMenu, 0) as Grid;
            if (grid == null || grid.Children.Count < 3)
            {
                return;
            }
            RibbonToggleButton ribbonToggleButton = grid.Children[0] as RibbonToggleButton;
            if (ribbonToggleButton == null)
            {
                return;
            }
            ReplaceImage(ribbonToggleButton, ribbonApplicationMenu.Label);
            Popup popup = grid.Children[2] as Popup;
            if (popup == null)
            {
                return;
            }
            // Declared before the lambda is assigned, so the lambda can refer to itself to
            // unsubscribe.
            EventHandler popupOpenedHandler = null;

            popupOpenedHandler = (param0, param1) =>
            {
                Decorator decorator = popup.Child as Decorator;
                if (decorator != null)
                {
                    Grid grid2 = decorator.Child as Grid;
                    if (grid2 != null && grid2.Children.Count > 0)
                    {
                        // Children are read by index from the popup's template. When a part is
                        // missing or of another type, the handler stays attached and tries again
                        // on the next opening.
                        Canvas canvas = grid2.Children[1] as Canvas;
                        if (canvas != null)
                        {
                            RibbonToggleButton ribbonToggleButton2 = canvas.Children[0] as RibbonToggleButton;
                            if (ribbonToggleButton2 != null)
                            {
                                ReplaceImage(ribbonToggleButton2, ribbonApplicationMenu.Label);
                                // Unsubscribes only after a successful edit, so the popup's header
                                // is replaced once per menu.
                                popup.Opened -= popupOpenedHandler;
                            }
                        }
                    }
                }
            };

            popup.Opened += popupOpenedHandler;
        }

        /// <summary>
        /// Restyles a toggle button's template by child position. Child 1, a Border, is dimmed to
        /// 60% opacity, and the first child of child 2, a StackPanel, is replaced with a white
        /// TextBlock holding the localized File text. A template with fewer than three children, or
        /// with parts of other types, is left unchanged.
        /// </summary>
        private void ReplaceImage(RibbonToggleButton toggleButton, string text)
        {
            if (VisualTreeHelper.GetChildrenCount(toggleButton) == 0)
            {
                return;
            }
            Grid grid = VisualTreeHelper.GetChild(toggleButton, 0) as Grid;
            if (grid == null || grid.Children.Count < 3)
            {
                return;
            }
            Border border = grid.Children[1] as Border;
            if (border != null)
            {
                border.Opacity = 0.6;
            }
            StackPanel stackPanel = grid.Children[2] as StackPanel;
            if (stackPanel == null || stackPanel.Children.Count < 0)
            {
                return;
            }
            UIElementCollection children = stackPanel.Children;
            children.RemoveAt(0);
            TextBlock item = new TextBlock
            {
                Text = FlLocale.getString("File"),
                Foreground = System.Windows.Media.Brushes.White
            };
            children.Insert(0, item);
        }

        public void UpdateQuickAccessPosition(bool above)
        {
            ribbon.ShowQuickAccessToolBarOnTop = above;
        }

        /// <summary>
        /// Expanding the ribbon with nothing selected (SelectedIndex -1) selects a tab.
        /// SelectRibbonTab with an empty name takes the first visible CsRibbonTab, since every name
        /// starts with the empty string.
        /// </summary>
        public void UpdateRibbonMinimize(bool minimized)
        {
            ribbon.IsMinimized = minimized;

            int selectedIndex = ribbon.SelectedIndex;
            if (!minimized && selectedIndex == -1) {
                SelectRibbonTab("");
            }
        }

        /// <summary>
        /// Appends one application menu entry per GUI-target item and returns how many it added,
        /// separators included; FillRibbon hides the application button when the count is 0. Items
        /// are only appended, so ensureApplicationMenuCreated must already have made or emptied the
        /// menu, and ribbon.ApplicationMenu must not be null.
        /// </summary>
        private int FillApplicationMenu(NMenu nMenu)
        {
            int numMenuItems = 0;
            RibbonApplicationMenu ribbonApplicationMenu = ribbon.ApplicationMenu;
            foreach (NMenuItem nMenuItem in nMenu.Items)
            {
                if (nMenuItem.IsTargetGUI())
                {
                    if (nMenuItem is NAction)
                    {
                        numMenuItems++;
                        NAction nAction = (NAction)nMenuItem;
                        RibbonApplicationMenuItem ribbonApplicationMenuItem = new RibbonApplicationMenuItem();
                        // Forces a plain text tooltip by writing to the shared NAction, so
                        // SetUpTooltip uses AcceleratedTooltip when it is present. Items added by
                        // GetApplicationSubMenu keep their own tooltip mode.
                        nAction.TooltipMode = "TEXT";
                        SetUpRibbonMenuItem(nMenu, ribbonApplicationMenuItem, nAction);
                        // Runs after SetUpRibbonMenuItem because that call sets the Header, which
                        // is then trimmed of a trailing ellipsis.
                        decorateApplicationMenuText(ribbonApplicationMenuItem, nAction.Text);
                        ribbonApplicationMenu.Items.Add(ribbonApplicationMenuItem);
                    }
                    else if (nMenuItem is NMenuWithAction)
                    {
                        numMenuItems++;
                        NMenuWithAction nMenuWithAction = (NMenuWithAction)nMenuItem;
                        NAction nAction = nMenuWithAction.Action;
                        // A split item: SetUpRibbonMenuItem wires its main part to the
                        // NMenuWithAction's action, and GetApplicationSubMenu adds the menu's
                        // other items below it.
                        RibbonApplicationSplitMenuItem ribbonApplicationMenuItem = new RibbonApplicationSplitMenuItem();
                        nAction.TooltipMode = "TEXT";
                        SetUpRibbonMenuItem(nMenu, ribbonApplicationMenuItem, nAction);
                        decorateApplicationMenuText(ribbonApplicationMenuItem, nMenuWithAction.Text);
                        GetApplicationSubMenu(nMenuWithAction, ribbonApplicationMenuItem);
                        ribbonApplicationMenu.Items.Add(ribbonApplicationMenuItem);
                    }
                    else if (nMenuItem is NMenu)
                    {
                        numMenuItems++;
                        NMenu submenu = (NMenu)nMenuItem;
                        RibbonApplicationMenuItem ribbonApplicationMenuItem = new RibbonControls.RibbonApplicationMenuItem();
                        ribbonApplicationMenuItem.Name = WidgetUtil.GetWidgetName(submenu.FullName);
                        // The path pattern used throughout: the shared toolbar context, then the
                        // item's tag twice.
                        ribbonApplicationMenuItem.Tag = new WidgetPath(MAINCORETOOLBAR, nMenuItem.Tag, nMenuItem.Tag);
                        ribbonApplicationMenuItem.Header = decorateApplicationMenuText(submenu.Text);

                        if (submenu.Icon != null)
                        {
                            ribbonApplicationMenuItem.ImageSource = WidgetUtil.GetLargeImageSource(submenu.Icon);
                        }
                        GetApplicationSubMenu(submenu, ribbonApplicationMenuItem);
                        // Enabled and visible states are copied once, at build time; a hidden
                        // submenu is collapsed so it takes no space.
                        ribbonApplicationMenuItem.IsEnabled = submenu.IsEnabled;
                        if (submenu.IsVisible)
                        {
                            ribbonApplicationMenuItem.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            ribbonApplicationMenuItem.Visibility = Visibility.Collapsed;
                        }
                        ribbonApplicationMenu.Items.Add(ribbonApplicationMenuItem);
                    }
                    else if (nMenuItem is NMenuSeparator)
                    {
                        // Separators are counted too, so a file menu holding only separators still
                        // shows the application button.
                        numMenuItems++;
                        RibbonSeparator ribbonSeparator = new RibbonSeparator();
                        ribbonApplicationMenu.Items.Add(ribbonSeparator);
                    }
                }
            }
            // The menu object is kept by ensureApplicationMenuCreated, so its DropDownOpened
            // handler is hooked once, for the menu last filled; the backend menu state is
            // refreshed synchronously before the dropdown shows.
            applicationMenuTag = nMenu.Tag;
            ribbon.ApplicationMenu.DropDownOpened -= ApplicationMenu_DropDownOpened;
            ribbon.ApplicationMenu.DropDownOpened += ApplicationMenu_DropDownOpened;

            return numMenuItems;
        }

        private void ApplicationMenu_DropDownOpened(object sender, EventArgs e)
        {
            mainWindow.CommandManager.RunAndWait(new UpdateDesktopMenuCommand(mainWindow, applicationMenuTag));
        }


        /// <summary>
        /// Writes the trimmed text back only when trimming changed it. A TextBlock header is edited
        /// in place rather than replaced, so the header stays the TextBlock that
        /// SetUpRibbonMenuItem's IsEnabledChanged handler recolors.
        /// </summary>
        private void decorateApplicationMenuText(RibbonMenuItem menuItem, string text)
        {
            string decorated = decorateApplicationMenuText(text);
            if (text != decorated)
            {
                if (menuItem.Header is TextBlock)
                {
                    ((TextBlock)menuItem.Header).Text = decorated;
                }
                else
                {
                    menuItem.Header = decorated;
                }
            }
        }

        /// <summary>
        /// Drops a trailing three-dot ellipsis: Save As... becomes Save As, and ... alone becomes
        /// an empty string. Null, and text without that ending, come back unchanged.
        /// </summary>
        private string decorateApplicationMenuText(string text)
        {
            if (text != null && text.EndsWith("..."))
            {
                return text.Substring(0, text.Length - 3);
            }
            return text;
        }

        /// <summary>
        /// Adds one level of sub-items, taking only NAction entries and separators, so menus or
        /// split items nested inside the given menu are not shown.
        /// </summary>
        private void GetApplicationSubMenu(NMenu nMenu, RibbonMenuItem menuItem)
        {
            foreach (NMenuItem nMenuItem in nMenu.Items)
            {
                if (nMenuItem.IsTargetGUI())
                {
                    if (nMenuItem is NAction)
                    {
                        NAction nAction = (NAction)nMenuItem;
                        RibbonApplicationMenuItem ribbonApplicationMenuItem = new RibbonApplicationMenuItem();
                        SetUpRibbonMenuItem(nMenu, ribbonApplicationMenuItem, nAction);
                        decorateApplicationMenuText(ribbonApplicationMenuItem, nAction.Text);
                        menuItem.Items.Add(ribbonApplicationMenuItem);
                    }
                    else if (nMenuItem is NMenuSeparator)
                    {
                        RibbonSeparator ribbonSeparator = new RibbonSeparator();
                        menuItem.Items.Add(ribbonSeparator);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the quick access toolbar from the menu's NAction items, dropping the old
        /// buttons and their enable records. NWidgetToWpf.setAction sets up each button, and its
        /// enable record is keyed by the Name the button carries after that call. Other item kinds
        /// are ignored here, and IsTargetGUI is not consulted.
        /// </summary>
        public void CreateQuickAccessToolBar(NMenu nMenu)
        {
            EnsureQuickAccessCreated();
            ribbon.QuickAccessToolBar.Items.Clear();
            QuickAccessToolBarEnableStates.Clear();
            foreach (NMenuItem nMenuItem in nMenu.Items)
            {
                if (nMenuItem is NAction)
                {
                    NAction nAction = (NAction)nMenuItem;
                    NWidgetToWpf nwidget2wpf = new NWidgetToWpf(mainWindow, null, MAINCORETOOLBAR, MAINCORETOOLBAR, false);
                    RibbonToolBarButton rtbb = new RibbonToolBarButton();
                    nwidget2wpf.setAction(rtbb, nMenu.Tag, nAction, nMenuItem, nMenu);
                    // The style comes from the main window view's resources; FindResource throws
                    // when the quickaccesstoolbarbutton key is missing.
                    rtbb.Style = (Style)mainWindowView.FindResource("quickaccesstoolbarbutton");
                    rtbb.ContextMenu = null;
                    ribbon.QuickAccessToolBar.Items.Add(rtbb);
                    // The record starts from the action's own enabled state;
                    // SetQuickAccessMenuItemEnable later updates it through the same Name.
                    QuickAccessToolBarEnableStates.Add(rtbb.Name, new QuickAccessEnabledState(nAction.IsEnabled, nAction.AllowEnabledWhileParentDisabled));
                }
            }
        }

        /// <summary>
        /// Always stores the requested state, but applies it to the control only when the toolbar
        /// is enabled or the button may be enabled while the toolbar is disabled. Otherwise
        /// SetQuickAccessToolBarEnabled applies it when the toolbar is enabled again. Example: with
        /// the toolbar disabled, the allow flag false and enabled true, the record becomes true and
        /// the control stays as it was.
        /// </summary>
        internal void SetQuickAccessMenuItemEnable(FrameworkElement control, bool enabled)
        {
            QuickAccessToolBarEnableStates[control.Name].IsReallyEnabled = enabled;
            if (IsQuickAccessToolBarEnabled || QuickAccessToolBarEnableStates[control.Name].AllowsEnableWhileToolBarDisabled) {
                control.IsEnabled = enabled;
            }
        }

        /// <summary>
        /// Makes sure the toolbar exists and carries the QUICKMENU widget path. A toolbar already
        /// on the ribbon without a Tag is adopted the same way; the Tag then marks it as done, so
        /// the IsEnabledChanged handler is attached once per toolbar.
        /// </summary>
        public void EnsureQuickAccessCreated()
        {
            if (ribbon.QuickAccessToolBar == null)
            {
                RibbonQuickAccessToolBar quickAccessToolBar = new RibbonQuickAccessToolBar();
                quickAccessToolBar.Tag = new WidgetPath(MAINCORETOOLBAR, QUICKMENU, QUICKMENU);
                ribbon.QuickAccessToolBar = quickAccessToolBar;
                ribbon.QuickAccessToolBar.IsEnabledChanged += BlockedRibbonElement_IsEnabledChanged;
            }
            else if (ribbon.QuickAccessToolBar.Tag == null)
            {
                ribbon.QuickAccessToolBar.Tag = new WidgetPath(MAINCORETOOLBAR, QUICKMENU, QUICKMENU);
                ribbon.QuickAccessToolBar.IsEnabledChanged += BlockedRibbonElement_IsEnabledChanged;
            }
        }

        /// <summary>
        /// Re-applies the current toolbar-wide flag to every button, for example after the
        /// per-button records have changed.
        /// </summary>
        internal void ResetQuickAccessToolBarEnabled()
        {
            SetQuickAccessToolBarEnabled(IsQuickAccessToolBarEnabled);
        }

        /// <summary>
        /// Each ButtonBase item gets IsReallyEnabled AND (its allow flag OR the new flag). For
        /// example, with IsReallyEnabled true and enabled false, a button with the allow flag ends
        /// up enabled and one without it ends up disabled. Items that are not ButtonBase are
        /// skipped. The customize button must exist, which CreateQuickCustomMenu provides.
        /// </summary>
        internal void SetQuickAccessToolBarEnabled(bool enabled)
        {
            IsQuickAccessToolBarEnabled = enabled;
            foreach (object item in ribbon.QuickAccessToolBar.Items)
            {
                ButtonBase el = item as ButtonBase;
                if (el != null)
                {
                    el.IsEnabled = QuickAccessToolBarEnableStates[el.Name].IsReallyEnabled && (QuickAccessToolBarEnableStates[el.Name].AllowsEnableWhileToolBarDisabled ? true : enabled);
                }
            }
            ribbon.QuickAccessToolBar.CustomizeMenuButton.IsEnabled = enabled;
        }

        /// <summary>
        /// Installs the QUICKCUSTOM menu as the toolbar's customize button; SetUpRibbonMenuButton
        /// fetches its items each time the drop-down opens.
        /// </summary>
        private void CreateQuickCustomMenu(NMenu nMenu)
        {
            EnsureQuickAccessCreated();
            CsRibbonMenuButton menuButton = new CsRibbonMenuButton();
            SetUpRibbonMenuButton(nMenu, menuButton);
            ribbon.QuickAccessToolBar.CustomizeMenuButton = menuButton;
        }

        /// <summary>
        /// Replaces the help pane content with a fresh help button on each fill; clicking it asks
        /// HelpManager for context help. When the button is not shown it is Hidden rather than
        /// Collapsed, so it keeps its layout space.
        /// </summary>
        private void addHelpButton(bool visible)
        {
            RibbonButton button = new CsRibbonButton();
            button.HorizontalAlignment = HorizontalAlignment.Right;
            button.Name = "HelpButton";
            button.SmallImageSource = WidgetUtil.GetImageSource("dynamic_help.png");
            button.ToolTip = FlLocale.getString("Help_(F1)");
            button.Click += delegate (object s, System.Windows.RoutedEventArgs a)
            {
                mainWindow.HelpManager.GetContextHelp(false);
            };
            button.Visibility = visible ? Visibility.Visible : Visibility.Hidden;
            ribbon.HelpPaneContent = button;
        }


        /// <summary>
        /// Rebuilds the ribbon from an NRibbon in two passes. The first only checks whether an
        /// application file menu is present; the second routes each GUI-target menu by tag and
        /// builds the tabs, selecting the first visible one. Afterwards it adds the develop tab and
        /// the help button, logs the stage timings, and sets the application button's visibility,
        /// the minimized state and the quick access position from the preferences.
        /// ribbon.ApplicationMenu must already exist.
        /// </summary>
        public void FillRibbon(NRibbon nRibbon)
        {
            bool hasAppTabs = false;
            List<NMenu> tabs = nRibbon.Tabs;
            foreach (NMenu nMenu in tabs)
            {
                if (APPLICATION_FILEMENU.Equals(nMenu.Tag))
                {
                    hasAppTabs = true;
                }
            }
            // Because the items are cleared here, GetTab below only finds tabs made earlier in
            // this same pass. Two menus with the same tag therefore fill one tab, the later
            // content replacing the earlier.
            ribbon.Items.Clear();
            // Refilled as SetUpTooltip runs for each new control.
            Accelerators.Clear();
            HasOpenTabs = false;
            // Each stage is timed under its own name, and the group is written to the timer log
            // once the ribbon is built.
            TimerGroup timers = new TimerGroup("RibbonManager.FillRibbon");
            {
                bool selected = false;
                int nttabs = 0;
                int nmenu = 0;
                foreach (NMenu nMenu in tabs)
                {
                    if (nMenu.IsTargetGUI())
                    {
                        // Example: with both mainfilemenu and application_filemenu present, the
                        // first is skipped and only the second fills the application menu; with
                        // only mainfilemenu present, that menu fills it.
                        if (!(FILEMENU.Equals(nMenu.Tag) && hasAppTabs))
                        {
                            if (FILEMENU.Equals(nMenu.Tag) || APPLICATION_FILEMENU.Equals(nMenu.Tag))
                            {
                                timers.Start("FillApplicationMenu");
                                // Assigned, not added, so the count that decides the application
                                // button's visibility is that of the last file menu filled.
                                nmenu = FillApplicationMenu(nMenu);
                                timers.StopLast();
                            }
                            else if (QUICKMENU.Equals(nMenu.Tag))
                            {
                                timers.Start("CreateQuickAccessToolBar");
                                CreateQuickAccessToolBar(nMenu);
                                timers.StopLast();
                            }
                            else if (QUICKCUSTOM.Equals(nMenu.Tag))
                            {
                                timers.Start("CreateQuickCustomMenu");
                                CreateQuickCustomMenu(nMenu);
                                timers.StopLast();
                            }
                            else if (!RIBBONCONTEXTMENU.Equals(nMenu.Tag)) /* The context menu for tabs have already been created */
                            {
                                timers.Start("FillTab." + nMenu.Tag);
                                CsRibbonTab newTab = GetTab(nMenu);
                                newTab.Items.Clear();
                                FillTab(newTab, nMenu);
                                // The first visible tab in menu order becomes selected; later tabs
                                // are not selected.
                                if (!selected && nMenu.IsVisible)
                                {
                                    newTab.IsSelected = true;
                                    selected = true;
                                }
                                timers.StopLast();
                                // Hidden tabs are still built but not counted, so a ribbon whose
                                // tabs are all hidden counts as having no open tabs.
                                nttabs += nMenu.IsVisible ? 1 : 0;
                            }
                        }
                    }
                }
                // The develop tab is added only in develop mode, only when at least one tab is
                // visible, and only when the ribbon asks for standard menus; it goes after all
                // regular tabs.
                if (SystemUtil.IsDevelop() && nttabs > 0 && nRibbon.ShowStandardMenus)
                {
                    addDevelopTab();
                }
                timers.Start("addHelpButton");
                addHelpButton(nRibbon.ShowHelpButton);
                timers.StopLast();
                timers.Stop();
                TimerUtil.GetInstance().UpdateLog(timers, "\n");
                HasOpenTabs = (nttabs > 0);
                {
                    bool showAppBtn = (nmenu > 0);
                    ribbon.ApplicationMenu.Visibility = showAppBtn ? Visibility.Visible : Visibility.Collapsed;
                    bool value = Preferences.GetInstance().GetBoolean("general.custom.minimizeribbon");
                    // No visible tabs forces the ribbon minimized, whatever the preference says,
                    // and the mute keeps this forced value out of the preference. Example: with
                    // the preference false and nttabs 0, IsMinimized becomes true while the
                    // preference stays false.
                    value |= !(HasOpenTabs);
                    MuteMinimizeListener(true);
                    ribbon.IsMinimized = value;
                    MuteMinimizeListener(false);
                    UpdateQuickAccessPosition(Preferences.GetInstance().GetBoolean("general.custom.quickaccessabove"));
                }
            }
        }


        /// <summary>
        /// Gives the element a ribbon context menu that is built fresh each time it opens. The menu
        /// is fetched from the backend with RunAndWait, and the element's context menu is created
        /// and filled only when the answer holds a menu.
        /// </summary>
        private void AddRibbonContextMenu(FrameworkElement elem)
        {
            elem.ContextMenuOpening += delegate (object s, ContextMenuEventArgs e)
            {
                Command cmd = new GetContextMenuCommand(mainWindow, RIBBONCONTEXTMENU, MAINCORETOOLBAR, null, null, NAction.ActionContextType.Toolbar.ToString(), null, RIBBONCONTEXTMENU, true);
                CommandAnswer ca = mainWindow.CommandManager.RunAndWait(cmd);
                if (ca.Menu != null)
                {
                    WidgetUtil.AddContextMenu(elem);
                    WidgetUtil.GetContextMenu(this.mainWindow, elem.ContextMenu, ca.Menu, MAINCORETOOLBAR);
                }
            };
        }

        /// <summary>
        /// Turns only the NMenuSection entries of the tab menu into ribbon sections; other
        /// top-level entries are ignored. Each section gets the ribbon context menu, its icons,
        /// states and blocking flag, and its items from FillSection.
        /// </summary>
        public void FillTab(CsRibbonTab tab, NMenu menu)
        {
            CsRibbonSection section = null;
            foreach (NMenuItem nMenuItem in menu.Items)
            {
                NMenuSection menu2group = nMenuItem as NMenuSection;
                if (menu2group != null)
                {
                    section = new CsRibbonSection();
                    AddRibbonContextMenu(section);
                    section.Tag = new WidgetPath(MAINCORETOOLBAR, nMenuItem.Tag, nMenuItem.Tag);
                    section.Name = WidgetUtil.GetWidgetName(menu2group.FullName);
                    section.Header = menu2group.Text;
                    section.BlockWithGUI = nMenuItem.IsToolBarItemToBeBlocked;
                    if (menu2group.Icon != null)
                    {
                        section.SmallImageSource = WidgetUtil.GetSmallImageSource(menu2group.Icon);
                        section.LargeImageSource = WidgetUtil.GetLargeImageSource(menu2group.Icon);
                    }
                    // Filled before IsEnabled and Visibility are set; the tab's own menu is passed
                    // along for the full name that split button clicks use.
                    FillSection(section, menu, menu2group);
                    section.IsEnabled = menu2group.IsEnabled;
                    if (menu2group.IsVisible)
                    {
                        section.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        section.Visibility = Visibility.Collapsed;
                    }
                    tab.Items.Add(section);
                }
            }
            // When keyboard focus moves out of a WebBrowser into a template part of a collapsed
            // section whose drop-down is open, marking the preview event handled stops that part
            // from taking focus.
            tab.PreviewGotKeyboardFocus += delegate (object s1, KeyboardFocusChangedEventArgs e1)
            {
                if ((e1.OldFocus is WebBrowser) && (e1.NewFocus is DependencyObject))
                {
                    foreach (CsRibbonSection csSection in tab.Items.OfType<CsRibbonSection>())
                    {
                        if (csSection.IsCollapsed && csSection.IsDropDownOpen && WidgetUtil.IsTemplatedChildOf(e1.NewFocus as DependencyObject, csSection))
                            e1.Handled = true;
                    }
                }
            };
        }

        /// <summary>
        /// Adds one control per GUI-target item of the section: an NAction becomes a toggle or
        /// plain button, an NMenuWithAction a split button, an NMenu a menu button and a separator
        /// a vertical separator. Drop-down contents are not built here; they load when opened.
        /// </summary>
        public void FillSection(RibbonGroup ribbonGroup, NMenu nMenu, NMenuSection section)
        {
            foreach (NMenuItem nMenuItem in section.Items)
            {
                if (nMenuItem.IsTargetGUI())
                {
                    if (nMenuItem is NAction)
                    {
                        NAction nAction = (NAction)nMenuItem;
                        ButtonBase button = SetUpRibbonButton(section, nAction, nMenuItem);
                        ribbonGroup.Items.Add(button);
                        continue;
                    }
                    else if (nMenuItem is NMenuWithAction)
                    {
                        NMenuWithAction nMenuWithAction = (NMenuWithAction)nMenuItem;
                        CsRibbonSplitButton button = new CsRibbonSplitButton();
                        // SetUpRibbonMenuButton first applies the sub-menu's name, tag, label,
                        // size and drop-down loader. The lines after it overwrite the name, tag,
                        // label and states with the action's values, so the split button is found
                        // and run by its action.
                        SetUpRibbonMenuButton(nMenuWithAction, button);
                        button.BlockWithGUI = nMenuItem.IsToolBarItemToBeBlocked;
                        NAction nAction = nMenuWithAction.Action;
                        button.Tag = new WidgetPath(MAINCORETOOLBAR, nAction.Tag, nAction.Tag);
                        button.Name = WidgetUtil.GetWidgetName(nAction, section.FullName, nMenuItem);
                        button.Label = nAction.Text;
                        button.IsEnabled = nAction.IsEnabled;
                        if (nAction.IsVisible)
                        {
                            button.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            button.Visibility = Visibility.Collapsed;
                        }
                        SetUpTooltip(button, nAction);
                        // Called a second time, with the action's size and icon, so these win over
                        // the ones set from the menu. When the action has no icon, SetUpSize
                        // returns at once and the menu's size stays.
                        SetUpSize(button, GetControlSize(nAction.PreferredSize), nAction.Icon != null ? nAction.Icon.Name : null);
                        button.Click += delegate (object s, RoutedEventArgs a)
                        {
                            // The main part runs the action with the tab menu's full name and no
                            // view tag; the drop-down part only opens the lazily loaded menu.
                            WidgetUtil.RunAction(mainWindow, nAction.Tag, null, nAction.Context, nAction.WidgetPathTag, nMenu.FullName);
                        };
                        ribbonGroup.Items.Add(button);
                    }
                    else if (nMenuItem is NMenu)
                    {
                        NMenu nSubMenu = (NMenu)nMenuItem;
                        CsRibbonMenuButton menuButton = new CsRibbonMenuButton();
                        SetUpRibbonMenuButton(nSubMenu, menuButton);
                        menuButton.BlockWithGUI = nMenuItem.IsToolBarItemToBeBlocked;
                        ribbonGroup.Items.Add(menuButton);
                    }
                    else if (nMenuItem is NMenuSeparator)
                    {
                        RibbonControls.RibbonSeparator ribbonSeparator = new RibbonSeparator();
                        // Styles are looked up in the main window view's resources; a missing key
                        // throws.
                        ribbonSeparator.Style = (Style)mainWindowView.FindResource("RibbonVerticalSeparator");
                        ribbonGroup.Items.Add(ribbonSeparator);
                    }
                }
            }
        }

        /// <summary>
        /// Applies a size definition and icons to the three ribbon button kinds, each of which
        /// declares its own size and image properties. Without an icon name the control keeps its
        /// default size and gets no ribbon context menu. Example: SMALL gives a small image with a
        /// hidden label and no large image; LARGE, and any unknown size, also loads the large
        /// image.
        /// </summary>
        private void SetUpSize(FrameworkElement button, RibbonControlSizeDefinition size, string icon)
        {
            if (icon == null || icon.Length == 0)
                return;
            if (button is RibbonButton)
            {
                RibbonButton b = (RibbonButton)button;
                b.ControlSizeDefinition = size;
                // Stops the ribbon from offering this control for the quick access toolbar
                // directly; that toolbar is built here only from the QUICKMENU menu.
                b.CanAddToQuickAccessToolBarDirectly = false;
                b.SmallImageSource = WidgetUtil.GetSmallImageSource(icon);
                if (RibbonImageSize.Large.Equals(size.ImageSize))
                {
                    b.LargeImageSource = WidgetUtil.GetLargeImageSource(icon);
                }
            }
            else if (button is RibbonToggleButton)
            {
                RibbonToggleButton b = (RibbonToggleButton)button;
                b.ControlSizeDefinition = size;
                b.CanAddToQuickAccessToolBarDirectly = false;
                b.SmallImageSource = WidgetUtil.GetSmallImageSource(icon);
                if (RibbonImageSize.Large.Equals(size.ImageSize))
                {
                    b.LargeImageSource = WidgetUtil.GetLargeImageSource(icon);
                }
            }
            else if (button is RibbonMenuButton)
            {
                RibbonMenuButton b = (RibbonMenuButton)button;
                b.ControlSizeDefinition = size;
                b.CanAddToQuickAccessToolBarDirectly = false;
                b.SmallImageSource = WidgetUtil.GetSmallImageSource(icon);
                if (RibbonImageSize.Large.Equals(size.ImageSize))
                {
                    b.LargeImageSource = WidgetUtil.GetLargeImageSource(icon);
                }
            }
            AddRibbonContextMenu(button);
        }

        /// <summary>
        /// Swaps a control's icon after it was built. The large image is replaced only when the
        /// control is large or already has one, so small controls do not gain one; for example, a
        /// CsRibbonButton with ControlSize MEDIUM and no large image only gets a new small image.
        /// Toggle buttons also update their tooltip image, groups get both sizes, and other control
        /// types are left alone.
        /// </summary>
        public static void UpdateIcon(FrameworkElement control, string value)
        {
            if (control is RibbonButton)
            {
                RibbonButton button = (RibbonButton)control;
                button.SmallImageSource = WidgetUtil.GetSmallImageSource(value);
                if ((button is CsRibbonButton && ((CsRibbonButton)button).ControlSize == "LARGE") || button.LargeImageSource != null)
                {
                    button.LargeImageSource = WidgetUtil.GetLargeImageSource(value);
                }
            }
            else if (control is RibbonMenuButton)
            {
                RibbonMenuButton button = (RibbonMenuButton)control;
                button.SmallImageSource = WidgetUtil.GetSmallImageSource(value);
                if (button.LargeImageSource != null)
                {
                    button.LargeImageSource = WidgetUtil.GetLargeImageSource(value);
                }
            }
            else if (control is RibbonApplicationMenuItem)
            {
                RibbonApplicationMenuItem button = (RibbonApplicationMenuItem)control;
                button.ImageSource = WidgetUtil.GetSmallImageSource(value);
            }
            else if (control is RibbonToggleButton)
            {
                RibbonToggleButton button = (RibbonToggleButton)control;
                button.SmallImageSource = WidgetUtil.GetSmallImageSource(value);
                button.ToolTipImageSource = WidgetUtil.GetSmallImageSource(value);
                if ((button is CsRibbonToggleButton && ((CsRibbonToggleButton)button).ControlSize == "LARGE") || button.LargeImageSource != null)
                {
                    button.LargeImageSource = WidgetUtil.GetLargeImageSource(value);
                }
            }
            else if (control is RibbonGroup)
            {
                RibbonGroup group = control as RibbonGroup;
                group.SmallImageSource = WidgetUtil.GetSmallImageSource(value);
                group.LargeImageSource = WidgetUtil.GetLargeImageSource(value);
            }
        }

        /// <summary>
        /// Entry point for a fresh drop-down. It starts with no separator before the first item, so
        /// a leading separator is kept.
        /// </summary>
        private void addMenu(RibbonMenuButton menuButton, NMenuItemContainer menu)
        {
            addMenu(menuButton, menu, false);
        }

        /// <summary>
        /// Flattens a menu into the button's item list and returns whether the last item added was
        /// a separator. Sub-menus become a labelled separator followed by their items, sections are
        /// inlined and carry the flag through, and a plain separator is dropped after another
        /// separator or when it is its container's last item. Example: A, separator, separator, B,
        /// separator gives A, separator, B.
        /// </summary>
        private bool addMenu(RibbonMenuButton menuButton, NMenuItemContainer menu, bool lastSeparator)
        {
            foreach (NMenuItem nMenuItem in menu.Items)
            {
                if (nMenuItem.IsTargetGUI())
                {
                    if (nMenuItem is NAction)
                    {
                        NAction nAction = (NAction)nMenuItem;
                        RibbonMenuItem menuItem = new RibbonMenuItem();
                        SetUpRibbonMenuItem(menu, menuItem, nAction);
                        menuButton.Items.Add(menuItem);
                        lastSeparator = false;
                    }
                    else if (nMenuItem is NMenu)
                    {
                        NMenu subMenu = (NMenu)nMenuItem;
                        // A sub-menu without items adds nothing, not even its labelled separator.
                        if (subMenu.Items.Count() > 0)
                        {
                            RibbonSeparator separator = new RibbonSeparator();
                            separator.Style = (Style)mainWindowView.FindResource("RibbonSeparator");
                            separator.Label = subMenu.Text;
                            menuButton.Items.Add(separator);
                            // The nested call starts its own separator tracking and its result is
                            // not used; the flag is then reset because the sub-menu added content.
                            addMenu(menuButton, subMenu);
                            lastSeparator = false;
                        }
                    }
                    else if (nMenuItem is NMenuSection)
                    {
                        // A section passes the flag in and out, so separators where a section
                        // meets its neighbours are not doubled.
                        lastSeparator = addMenu(menuButton, (NMenuItemContainer)nMenuItem, lastSeparator);
                    }
                    else if (nMenuItem is NMenuSeparator)
                    {
                        // Last() is compared by reference with the current item, so the test
                        // checks for the container's final entry.
                        if (!lastSeparator && nMenuItem != menu.Items.Last())
                        {
                            NMenuSeparator menuSeparator = (NMenuSeparator)nMenuItem;
                            RibbonSeparator separator = new RibbonSeparator();
                            if (menuSeparator.Text != null)
                            {
                                separator.Label = menuSeparator.Text;
                            }
                            menuButton.Items.Add(separator);
                            separator.Style = (Style)mainWindowView.FindResource("RibbonSeparator");
                            lastSeparator = true;
                        }
                    }
                }
            }
            return lastSeparator;
        }

        /// <summary>
        /// Builds a gallery whose first category has no header and takes the menu's leading
        /// actions; addGalleryItems opens further categories for sub-menus and separators.
        /// </summary>
        private void addGallery(RibbonMenuButton menuButton, NMenu menu)
        {
            RibbonGallery gallery = new RibbonGallery();
            gallery.ContextMenu = null;
            RibbonGalleryCategory galleryCategory = new RibbonGalleryCategory();
            gallery.Items.Add(galleryCategory);
            menuButton.Items.Add(gallery);
            addGalleryItems(gallery, galleryCategory, menu, menu.Items);
        }

        /// <summary>
        /// galleryCategory is a local copy, so after recursing into a sub-menu this level keeps
        /// adding to the category it last created itself. A sub-menu opens a category headed by its
        /// text. A separator opens one headed by its text, or by an empty header, unless it comes
        /// right after a new category, is the last item, or comes before a sub-menu. Example: A, B,
        /// separator Shapes, C, sub-menu X gives a category with A and B, then Shapes with C, then
        /// X with X's items.
        /// </summary>
        private void addGalleryItems(RibbonGallery gallery, RibbonGalleryCategory galleryCategory, NMenu menu, List<NMenuItem> items)
        {
            bool lastSeparator = false;
            for (int i = 0; i < items.Count(); i++)
            {
                NMenuItem menuItem = items[i];
                if (menuItem.IsTargetGUI())
                {
                    if (menuItem is NAction)
                    {
                        NAction nAction = (NAction)menuItem;
                        RibbonGalleryItem galleryItem = getRibbonGalleryItem(menu, nAction);
                        galleryCategory.Items.Add(galleryItem);
                        lastSeparator = false;
                    }
                    else if (menuItem is NMenu)
                    {
                        NMenu subMenu = (NMenu)menuItem;
                        galleryCategory = new RibbonGalleryCategory();
                        if (subMenu.Text != null)
                        {
                            galleryCategory.Header = subMenu.Text;
                        }
                        gallery.Items.Add(galleryCategory);
                        addGalleryItems(gallery, galleryCategory, subMenu, subMenu.Items);
                        // A separator directly after a sub-menu is therefore skipped, and actions
                        // that follow land in the sub-menu's category.
                        lastSeparator = true;
                    }
                    else if (menuItem is NMenuSeparator && !lastSeparator && i != items.Count() - 1 && !(items[i + 1] is NMenu))
                    {
                        // Reached only when i is not the last index; the condition tests that
                        // before reading items[i + 1].
                        NMenuSeparator menuSeparator = (NMenuSeparator)menuItem;
                        galleryCategory = new RibbonGalleryCategory();
                        if (menuSeparator.Text != null)
                        {
                            galleryCategory.Header = menuSeparator.Text;
                        }
                        else
                        {
                            galleryCategory.Header = "";
                        }
                        gallery.Items.Add(galleryCategory);
                        lastSeparator = true;
                    }
                }
            }
        }


        /// <summary>
        /// Wires a menu item to its action. Application menu items first get an IsEnabledChanged
        /// handler that recolors a TextBlock header with the system text color or the inactive text
        /// color, so the color follows later enable changes. Then the common setup, tag, name,
        /// click handler and tooltip are applied.
        /// </summary>
        private void SetUpRibbonMenuItem(NMenuItemContainer nMenu, RibbonMenuItem menuItem, NAction action)
        {
            if (menuItem is RibbonApplicationMenuItem || menuItem is RibbonApplicationSplitMenuItem)
            {
                RibbonMenuItem rmi = menuItem;
                DependencyPropertyChangedEventHandler eh = null;
                if (eh == null)
                    eh = delegate (object s, DependencyPropertyChangedEventArgs e)
                    {
                        TextBlock textBlock = menuItem.Header as TextBlock;
                        if (textBlock != null)
                        {
                            NColor nc = new NColor();
                            if (menuItem.IsEnabled)
                            {
                                nc.Type = NColor.SystemType.TEXT_SYSCOLOR.ToString();
                            }
                            else
                            {
                                nc.Type = NColor.SystemType.TEXTINACTIVE_SYSCOLOR.ToString();
                            }
                            textBlock.Foreground = NWidgetToWpf.GetColorBrush(mainWindow, nc);
                        }
                    };

                rmi.IsEnabledChanged += eh;
            }
            WidgetUtil.SetupMenuItem(menuItem, action, true, false);
            menuItem.Tag = new WidgetPath(MAINCORETOOLBAR, action.Tag, action.Tag);
            menuItem.Name = WidgetUtil.GetWidgetName(action, nMenu.FullName, action);
            // Marking the click handled stops the routed Click from bubbling to an enclosing menu
            // item, such as an application split item whose own handler runs another action.
            menuItem.Click += delegate (object s, RoutedEventArgs a)
            {
                Action onSuccessfulStart = null;
                Action<Command> onStart = null;
                // Unlike the ribbon buttons, menu items pass the action's view tag and the
                // arguments from WidgetUtil.GetArguments.
                WidgetUtil.RunAction(mainWindow, action.Tag, action.ViewTag, action.Context, action.WidgetPathTag, nMenu.FullName, true, WidgetUtil.GetArguments(mainWindow, action), true, false, onSuccessfulStart, onStart, false);
                a.Handled = true;
            };
            SetUpTooltip(menuItem, action);
        }

        /// <summary>
        /// Builds a gallery entry showing the action's icon and text side by side; the action runs
        /// when the entry is selected rather than on a click.
        /// </summary>
        private RibbonGalleryItem getRibbonGalleryItem(NMenu menu, NAction action)
        {
            RibbonGalleryItem galleryItem = new RibbonGalleryItem();
            StackPanel stackPanel = new StackPanel();
            stackPanel.Orientation = Orientation.Horizontal;
            stackPanel.Children.Add(WidgetUtil.GetDisablableImage(action.Icon, false));
            TextBlock text = new TextBlock();
            text.Text = action.Text;
            stackPanel.Children.Add(text);
            galleryItem.Content = stackPanel;
            galleryItem.IsEnabled = action.IsEnabled;
            galleryItem.Tag = new WidgetPath(MAINCORETOOLBAR, action.Tag, action.Tag);
            galleryItem.Selected += delegate (object s, RoutedEventArgs a)
            {
                WidgetUtil.RunAction(mainWindow, action.Tag, action.ViewTag, action.Context, action.WidgetPathTag, menu.FullName);
                a.Handled = true;
            };
            SetUpTooltip(galleryItem, action);
            return galleryItem;
        }

        /// <summary>
        /// Builds a toggle button for toggle actions and a plain button otherwise. Both are sized
        /// from PreferredSize and carry the label, blocking flag, tag, tooltip, icons and states.
        /// The click handler runs the action unless a command is still running for this button.
        /// </summary>
        private ButtonBase SetUpRibbonButton(NMenuItemContainer menu, NAction nAction, NMenuItem nMenuItem)
        {
            ButtonBase button;
            string menuTag = menu.FullName;
            if (NAction.ActionType.Toggle == nAction.GetActionType())
            {
                button = new CsRibbonToggleButton { ControlSize = nAction.PreferredSize };
                ((RibbonToggleButton)button).Label = nAction.Text;
                ((RibbonToggleButton)button).IsChecked = nAction.IsSelected;
                ((CsRibbonToggleButton)button).BlockWithGUI = nMenuItem.IsToolBarItemToBeBlocked;
            }
            else
            {
                button = new CsRibbonButton { ControlSize = nAction.PreferredSize };
                ((RibbonButton)button).Label = nAction.Text;
                ((CsRibbonButton)button).BlockWithGUI = nMenuItem.IsToolBarItemToBeBlocked;
            }
            button.Name = WidgetUtil.GetWidgetName(nAction, menuTag, nMenuItem);
            button.Tag = new WidgetPath(MAINCORETOOLBAR, nAction.Tag, nAction.Tag);
            SetUpTooltip(button, nAction);
            SetUpSize(button, GetControlSize(nAction.PreferredSize), nAction.Icon != null ? nAction.Icon.Name : null);
            button.IsEnabled = nAction.IsEnabled;
            if (nAction.IsVisible)
            {
                button.Visibility = Visibility.Visible;
            }
            else
            {
                button.Visibility = Visibility.Collapsed;
            }
            button.Tag = new WidgetPath(MAINCORETOOLBAR, nAction.Tag, nAction.Tag);
            button.Click += delegate (object s, RoutedEventArgs a)
            {
                //Replace the toggle button's toggling behavior with no toggling...
                Action onSuccessfulStart = null;
                // WPF has already flipped IsChecked by the time Click is raised, so the handler
                // flips it back and leaves the checked state to later updates from the action.
                RibbonToggleButton temp_tgbutton = button as RibbonToggleButton;
                if (AttachedProperties.GetRunningButtonCommand(button, mainWindow) == null)
                {
                    if (temp_tgbutton != null)
                    {
                        // Queued on the dispatcher after a successful start, so the flip back
                        // happens after the current click handling finishes.
                        onSuccessfulStart = delegate
                        {
                            mainWindow.MainView.GetDispatcher().BeginInvoke((Action)(() =>
                            {
                                // A null (indeterminate) state stays null; true and false are
                                // swapped.
                                temp_tgbutton.IsChecked = (temp_tgbutton.IsChecked == null) ? (bool?)null : !(bool)temp_tgbutton.IsChecked;
                            }));
                        };
                    }
                    // Hands each started command to WidgetUtil.preventDoubleClick for this button.
                    // While GetRunningButtonCommand returns a command for the button, a click only
                    // undoes the toggle flip and runs nothing.
                    Action<Command> onStart = cmd => WidgetUtil.preventDoubleClick(button, cmd, mainWindow);
                    WidgetUtil.RunAction(mainWindow, nAction.Tag, null, nAction.Context, nAction.WidgetPathTag, menu.FullName, nAction.IsBlocking, null, true, false, onSuccessfulStart, onStart, false);
                    return;
                }
                else
                {
                    if (temp_tgbutton != null)
                    {
                        // The same flip back as in onSuccessfulStart, done at once because no
                        // action is started.
                        temp_tgbutton.IsChecked = (temp_tgbutton.IsChecked == null) ? (bool?)null : !(bool)temp_tgbutton.IsChecked;
                    }
                }

            };
            return button;
        }

        /// <summary>
        /// Modes: "DISABLED" sets no tooltip; "TEXT" prefers the accelerated tooltip when it is
        /// non-empty; any other mode builds an enhanced ribbon tooltip. The action is kept by its
        /// accelerator, which the tooltip names.
        /// </summary>
        private void SetUpTooltip(Control control, NAction nAction)
        {
            // Registered before the mode test, so actions with a disabled tooltip still get an
            // accelerator entry; for a repeated description, the control set up last is kept.
            if (nAction.AcceleratorDescription != null)
            {
                Accelerators[nAction.AcceleratorDescription] = Tuple.Create(control, nAction);
            }
            string tooltipMode = nAction.TooltipMode;
            if (tooltipMode == "DISABLED")
            {
                return;
            }
            if (tooltipMode == "TEXT")
            {
                string tooltip = nAction.Tooltip;
                if (nAction.AcceleratedTooltip != null && nAction.AcceleratedTooltip.Length > 0)
                {
                    tooltip = nAction.AcceleratedTooltip;
                }
                control.ToolTip = tooltip;
                return;
            }
            // For actions reaching this point, setting cs.ribbonbuttonmode to debug overwrites the
            // enhanced tooltip with the tag and the icon name, while doc only fills in missing
            // ones. The NAction itself is changed, so later setups see the same text. Example: tag
            // open and no icon give Tag: open, a line break, then Icon: with nothing after it,
            // since a null string concatenates as empty.
            string prop = SystemUtil.GetProperty("cs.ribbonbuttonmode", "none");
            if (prop == "debug" || (prop == "doc" && nAction.EnhancedTooltip == null))
            {
                nAction.EnhancedTooltip = "Tag: " + nAction.Tag + "\n" +
                    "Icon: " + (nAction.Icon != null ? nAction.Icon.Name : null) + "\n";
            }
            // An empty enhanced text shows no enhanced tooltip; text that begins with tooltiptext_
            // is shown only in develop mode.
            if (nAction.EnhancedTooltip != null && nAction.EnhancedTooltip.Length > 0)
            {
                // Filter out properties for tooltip correction info
                if (!nAction.EnhancedTooltip.StartsWith("tooltiptext_") || SystemUtil.IsDevelop())
                {
                    AddEnhancedTooltip(control, nAction);
                }
            }
        }

        /// <summary>
        /// Fills the ribbon's enhanced tooltip. The title is the tooltip, or else the text, plus
        /// the accelerator in parentheses when the main window view has it as a global accelerator,
        /// as in Save (Ctrl+S); then come the action's icon, the enhanced description and a
        /// localized F1 footer. The help key defaults to the action's tag. Each branch repeats the
        /// same assignments because each ribbon control class declares its own tooltip properties;
        /// other control types get nothing.
        /// </summary>
        private void AddEnhancedTooltip(Control control, NAction nAction)
        {
            string text = (nAction.Tooltip != null) ? nAction.Tooltip : nAction.Text;
            string acceleratedText = (mainWindowView.hasGlobalAccelerator(nAction) && (nAction.AcceleratorDescription != null) ? " (" + nAction.AcceleratorDescription + ")" : "");
            Icons.BitmapSource buttonImage = WidgetUtil.GetImageSource(nAction.Icon);
            string footerText = FlLocale.getString("Press_F1_for_more_help");
            Icons.BitmapSource footerImage = WidgetUtil.GetImageSource("dynamic_help.png");
            string helpKey = nAction.HelpKey;
            if (helpKey == null)
            {
                helpKey = nAction.Tag.ToString();
            }
            if (control is RibbonButton)
            {
                RibbonButton button = control as RibbonButton;
                button.ToolTipTitle = text + acceleratedText;
                button.ToolTipImageSource = buttonImage;
                button.ToolTipDescription = nAction.EnhancedTooltip;
                button.ToolTipFooterTitle = footerText;
                button.ToolTipFooterImageSource = footerImage;
                HelpManager.SetHelpKey(control, helpKey);
            }
            else if (control is RibbonToggleButton)
            {
                RibbonToggleButton button = control as RibbonToggleButton;
                button.ToolTipTitle = text + acceleratedText;
                button.ToolTipImageSource = buttonImage;
                button.ToolTipDescription = nAction.EnhancedTooltip;
                button.ToolTipFooterTitle = footerText;
                button.ToolTipFooterImageSource = footerImage;
                HelpManager.SetHelpKey(control, helpKey);
            }
            else if (control is RibbonMenuButton)
            {
                RibbonMenuButton button = control as RibbonMenuButton;
                button.ToolTipTitle = text + acceleratedText;
                button.ToolTipImageSource = buttonImage;
                button.ToolTipDescription = nAction.EnhancedTooltip;
                button.ToolTipFooterTitle = footerText;
                button.ToolTipFooterImageSource = footerImage;
                HelpManager.SetHelpKey(control, helpKey);
                if (control is CsRibbonSplitButton)
                {
                    // A split button's header part comes from its template, so the help key is set
                    // on PART_HeaderButton from a Loaded handler. The handler unsubscribes once it
                    // has run while the button is visible, and otherwise waits for the next
                    // Loaded.
                    RoutedEventHandler eh = null;
                    eh = delegate (object s1, RoutedEventArgs e1)
                    {
                        if (button.IsVisible)
                        {
                            FrameworkElement el = button.Template.FindName("PART_HeaderButton", button) as RibbonButton;
                            HelpManager.SetHelpKey(el, helpKey);
                            button.Loaded -= eh;
                        }
                    };
                    button.Loaded += eh;
                }
            }
            else if (control is RibbonMenuItem)
            {
                RibbonMenuItem button = control as RibbonMenuItem;
                button.ToolTipTitle = text + acceleratedText;
                button.ToolTipImageSource = buttonImage;
                button.ToolTipDescription = nAction.EnhancedTooltip;
                button.ToolTipFooterTitle = footerText;
                button.ToolTipFooterImageSource = footerImage;
                HelpManager.SetHelpKey(control, helpKey);
            }
            else if (control is RibbonGalleryItem)
            {
                RibbonGalleryItem button = control as RibbonGalleryItem;
                button.ToolTipTitle = text + acceleratedText;
                button.ToolTipImageSource = buttonImage;
                button.ToolTipDescription = nAction.EnhancedTooltip;
                button.ToolTipFooterTitle = footerText;
                button.ToolTipFooterImageSource = footerImage;
                HelpManager.SetHelpKey(control, helpKey);
            }
        }

        /// <summary>
        /// Sets up a menu button whose items are loaded on demand. Each time the drop-down opens,
        /// the items are cleared and fetched again synchronously; the result becomes a gallery when
        /// the answer is marked as one and a flattened menu otherwise. When the answer holds no
        /// menu, the drop-down stays empty.
        /// </summary>
        private void SetUpRibbonMenuButton(NMenu submenu, RibbonMenuButton menuButton)
        {

            menuButton.Name = WidgetUtil.GetWidgetName(submenu.FullName);
            menuButton.Tag = new WidgetPath(MAINCORETOOLBAR, submenu.Tag, submenu.Tag);
            menuButton.Label = submenu.Text;
            SetUpSize(menuButton, GetControlSize(submenu.PreferredSize), submenu.Icon != null ? submenu.Icon.Name : null);
            // A single empty placeholder item, present from build time until the first opening
            // clears it.
            menuButton.Items.Add(new RibbonMenuItem());
            menuButton.IsEnabled = submenu.IsEnabled;
            if (submenu.IsVisible)
            {
                menuButton.Visibility = Visibility.Visible;
            }
            else
            {
                menuButton.Visibility = Visibility.Collapsed;
            }
            menuButton.DropDownOpened += delegate (object s, System.EventArgs a)
            {

                // The fetch uses the sub-menu's tag, full name and HasBlockingGet flag; RunAndWait
                // holds the opening until the answer arrives.
                Command cmd = new GetContextMenuCommand(mainWindow, submenu.Tag, MAINCORETOOLBAR, null, null, NAction.ActionContextType.Toolbar.ToString(), null, submenu.FullName, submenu.HasBlockingGet);
                menuButton.Items.Clear();
                CommandAnswer ca = mainWindow.CommandManager.RunAndWait(cmd);
                if (ca.Menu != null)
                {
                    if (ca.Menu.IsGallery)
                    {
                        addGallery(menuButton, ca.Menu);
                    }
                    else
                    {
                        addMenu(menuButton, ca.Menu);
                    }
                }
            };
        }

        /// <summary>
        /// Returns the tab for the menu's tag, creating and appending it on first use. A new tab
        /// takes its style from the resource named RibbonTab plus the color group; when that
        /// resource is absent, TryFindResource gives null and the default style applies. Its
        /// visibility handler fills the tab on demand, lets a contextual tab select itself once
        /// when allowed, and flags a restore when the saved tab is hidden.
        /// </summary>
        public CsRibbonTab GetTab(NMenu nTab)
        {
            string tag = nTab.Tag;
            CsRibbonTab tab = GetControlInTabs(tag) as CsRibbonTab;
            if (tab == null)
            {
                tab = new CsRibbonTab();
                if (nTab.ColorGroup != null)
                {
                    tab.Style = (Style)mainWindowView.TryFindResource("RibbonTab" + nTab.ColorGroup);
                }
                tab.Name = WidgetUtil.GetWidgetName(nTab.FullName);
                tab.Header = nTab.Text;
                tab.Tag = new WidgetPath(MAINCORETOOLBAR, tag, tag);
                tab.BlockWithGUI = nTab.IsToolBarItemToBeBlocked;
                tab.IsEnabled = nTab.IsEnabled;
                if (!nTab.IsVisible)
                {
                    tab.Visibility = Visibility.Collapsed;
                }
                if (nTab.ContextualTab != null)
                {
                    tab.IsContextualTab = true;
                }
                tab.IsVisibleChanged += delegate (object s, DependencyPropertyChangedEventArgs e)
                {
                    bool isTabNowChecked = (bool)e.NewValue;
                    // Fills the tab only when it becomes visible with no items, fetching its menu
                    // by the tab's own path tag and the menu's manager. If the fetch brings no
                    // answer or no menu, the tab stays empty and is tried again the next time it
                    // becomes visible.
                    if (isTabNowChecked && tab.Items.Count == 0)
                    {
                        WidgetPath widgetPath = tab.Tag as WidgetPath;
                        Command cmd = new GetContextMenuCommand(mainWindow, widgetPath.PathTag, MAINCORETOOLBAR, null, null, NAction.ActionContextType.Toolbar.ToString(), nTab.Manager, nTab.FullName, true);
                        CommandAnswer ca = mainWindow.CommandManager.RunAndWait(cmd);
                        if ((ca != null) && (ca.Menu != null))
                        {
                            TimerGroup timers = new TimerGroup("RibbonManager.TabVisible");
                            timers.Start("FillTab." + tab.Tag);
                            FillTab(tab, ca.Menu);
                            timers.StopLast();
                        }
                    }
                    // A contextual tab selects itself only if AllowNextContextualTabSwitch was
                    // set; the flag is then cleared, even when the tab was being hidden.
                    if (nTab.ContextualTab != null)
                    { // contextual tab
                        if (AllowNextContextualTabSwitch)
                        {
                            if (isTabNowChecked)
                            {
                                tab.IsSelected = true;
                            }
                        }
                        AllowNextContextualTabSwitch = false;
                    }
                    // Hiding the tab saved by StoreCurrentSelection asks RestoreCurrentSelection
                    // to pick a replacement later.
                    if (!isTabNowChecked && selectedTab != null && selectedTab.Equals(tab.Name))
                    {
                        restoreSelectedTab = true;
                    }
                };
                ribbon.Items.Add(tab);
            }
            return tab;
        }

        /// <summary>
        /// Adds a contextual tab group that is visible from the start, named by its context key and
        /// headed by the localized title.
        /// </summary>
        private void addTabGroup(string name, string header)
        {
            RibbonControls.RibbonContextualTabGroup tabGroup = new RibbonContextualTabGroup();
            tabGroup.Header = header;
            tabGroup.Name = name;
            tabGroup.Visibility = Visibility.Visible;
            ribbon.ContextualTabGroups.Add(tabGroup);
        }

        /// <summary>
        /// Saves the selected tab's name for RestoreCurrentSelection; call it before changes that
        /// may hide tabs.
        /// </summary>
        public void StoreCurrentSelection()
        {
            CsRibbonTab tab = ribbon.SelectedItem as CsRibbonTab;
            if (tab != null)
            {
                selectedTab = tab.Name;
            }
            else
            {
                selectedTab = null;
            }
        }

        /// <summary>
        /// Selects the first visible tab whose name starts with the given name after every _tab is
        /// removed from it; for example, mesh_tab matches mesh1, and an empty name matches the
        /// first visible tab. Visibility is read from the Visibility property, not from IsVisible.
        /// </summary>
        public void SelectRibbonTab(string name)
        {
            CsRibbonTab tab;
            foreach (Object obj in this.ribbon.Items) {
                tab = obj as CsRibbonTab;
                if (obj != null && tab.Name.StartsWith(name.Replace("_tab", "")) && tab.Visibility == Visibility.Visible) {
                    this.ribbon.SelectedItem = obj;
                    break;
                }
            }
        }

        /// <summary>
        /// Acts only if the saved tab was hidden since StoreCurrentSelection, and returns early
        /// when nothing was saved or when the ribbon is minimized with no selection. It selects the
        /// first visible tab of the saved tab's family, which is physics, geom (also for workplane
        /// names) or mesh. It then selects the first visible workplane tab, if there is one, and
        /// that choice wins. Example: saved geom2, with geom1 and workplane1 visible, ends on
        /// workplane1. Every ribbon item is cast to CsRibbonTab.
        /// </summary>
        public void RestoreCurrentSelection()
        {
            if (selectedTab == null || (ribbon.IsMinimized && ribbon.SelectedItem == null))
            {
                return;
            }
            if (restoreSelectedTab)
            {
                string tabName = null;
                if (selectedTab.StartsWith("physics"))
                {
                    tabName = "physics";
                }
                else if (selectedTab.StartsWith("geom") || selectedTab.StartsWith("workplane"))
                {
                    tabName = "geom";
                }
                else if (selectedTab.StartsWith("mesh"))
                {
                    tabName = "mesh";
                }
                if (tabName != null)
                {
                    foreach (CsRibbonTab tab in ribbon.Items)
                    {
                        if (tab.IsVisible && tab.Name.StartsWith(tabName))
                        {
                            tab.IsSelected = true;
                            break;
                        }
                    }
                }
                foreach (CsRibbonTab tab in ribbon.Items)
                {
                    if (tab.IsVisible && tab.Name.StartsWith("workplane"))
                    {
                        tab.IsSelected = true;
                        break;
                    }
                }
            }
            // Cleared whenever the method gets past its first check, so one hide leads to at most
            // one restore.
            restoreSelectedTab = false;
        }

        /// <summary>
        /// Maps a size string to a ribbon size definition: MEDIUM is a small image with a label,
        /// SMALL a small image without one, and LARGE, null or any other text a large image with a
        /// label.
        /// </summary>
        public static RibbonControlSizeDefinition GetControlSize(string size)
        {
            RibbonControlSizeDefinition crcsd = new RibbonControlSizeDefinition();
            switch (size)
            {
                case "LARGE":
                default:
                    crcsd.ImageSize = RibbonImageSize.Large;
                    crcsd.IsLabelVisible = true;
                    break;
                case "SMALL":
                    crcsd.ImageSize = RibbonImageSize.Small;
                    crcsd.IsLabelVisible = false;
                    break;
                case "MEDIUM":
                    crcsd.ImageSize = RibbonImageSize.Small;
                    crcsd.IsLabelVisible = true;
                    break;
            }
            return crcsd;
        }

        /// <summary>
        /// Builds the develop tab with three groups, Controls, X-Files and Test, and appends it to
        /// the ribbon. Most of its buttons run a named action through WidgetUtil.RunAction. nfixes
        /// numbers the buttons made by MakeSmallDevelopButton, whose placeholder labels are then
        /// replaced.
        /// </summary>
        private void addDevelopTab()
        {
            CsRibbonTab developTab = new CsRibbonTab();
            developTab.Name = "Develop";
            developTab.Header = "CsDevelop";
            int nfixes = 1;
            RibbonGroup group = new RibbonGroup();
            group.Name = "DevControls";
            group.Header = "Controls";
            RibbonToggleButton showGridButton = new CsRibbonToggleButton();
            showGridButton.Label = "Show Grid Lines";
            showGridButton.SmallImageSource = WidgetUtil.GetImageSource("dev_show_grid.png");
            showGridButton.Click += delegate (object s, RoutedEventArgs e)
            {
                // IsChecked has already toggled by the time Click fires, so the global grid line
                // switch follows the button's state.
                NWidgetToWpf.ShowGridLines = (bool)showGridButton.IsChecked;
            };
            group.Items.Add(showGridButton);
            RibbonButton changeGuiSizeButton = new CsRibbonButton();
            changeGuiSizeButton.Label = "Set Size to 1024x768";
            changeGuiSizeButton.SmallImageSource = WidgetUtil.GetImageSource("dev_set_size_small.png");
            changeGuiSizeButton.Click += delegate (object s, RoutedEventArgs e)
            {
                // Resizes the window that contains the button.
                Window.GetWindow(changeGuiSizeButton).Width = 1024;
                Window.GetWindow(changeGuiSizeButton).Height = 768;
            };
            group.Items.Add(changeGuiSizeButton);
            RibbonButton changeGuiSizeButton2 = new CsRibbonButton();
            changeGuiSizeButton2.Label = "Set Size to 1280x1024";
            changeGuiSizeButton2.SmallImageSource = WidgetUtil.GetImageSource("dev_set_size_large.png");
            changeGuiSizeButton2.Click += delegate (object s, RoutedEventArgs e)
            {
                Window.GetWindow(changeGuiSizeButton2).Width = 1280;
                Window.GetWindow(changeGuiSizeButton2).Height = 1024;
            };
            group.Items.Add(changeGuiSizeButton2);
            developTab.Items.Add(group);
            RibbonGroup xfilesgroup = new RibbonGroup();
            xfilesgroup.Name = "devxfiles";
            xfilesgroup.Header = "X-Files";
            // The model generator button is shown only when the testmodels source has X-Files; the
            // same check applies to testapplications below.
            XFileMenuBuilder xbuilder = new XFileMenuBuilder("testmodels", true);
            if (xbuilder.HasXFiles())
            {
                CsRibbonMenuButton xbutton = new CsRibbonMenuButton();
                xbutton.Name = "DevButton" + nfixes;
                xbutton.SmallImageSource = WidgetUtil.GetImageSource("dev_app.png");
                xbutton.LargeImageSource = WidgetUtil.GetImageSource("dev_app_medium.png", 32);
                xbutton.Label = "Generate Model";
                xbuilder.AddMenuItems(mainWindow, xbutton);
                xfilesgroup.Items.Add(xbutton);
            }
            RibbonMenuButton devbutton = new CsRibbonMenuButton();
            devbutton.SmallImageSource = WidgetUtil.GetImageSource("dev_automatic_modeling.png");
            devbutton.LargeImageSource = WidgetUtil.GetImageSource("dev_automatic_modeling_medium.png", 32);
            devbutton.Name = "DevButton" + nfixes;
            devbutton.Label = "Automatic Modeling";
            // Each row holds an XDevAction type name, a label and an icon file; an empty row
            // becomes a separator.
            string[][] menus =
            {
                new string[] {XDevAction.Type.MESH1DSEGMENT.ToString(), "Mesh 1D Segment", "model_1d.png"},
                new String[] {XDevAction.Type.MESHRECTCIRCLE.ToString(), "Mesh Circle+Rectangle", "model_2d.png"},
                new string[] {XDevAction.Type.MESHBLOCKCONE.ToString(), "Mesh Block+Cone", "model_3d.png"},
                new string[] {},
                new string[] {XDevAction.Type.POISSON1DSEGMENT.ToString(), "Poisson on 1D Segment", "plot_group1d.png"},
                new string[] {XDevAction.Type.POISSONRECTCIRCLE.ToString(), "Poisson on Circle+Rectangle", "plot_group2d.png"},
                new string[] {XDevAction.Type.POISSONBLOCKCONE.ToString(), "Poisson on Block+Cone", "plot_group3d.png"}
            };
            for (int i = 0; i < menus.Length; i++)
            {
                if (menus[i].Length == 0)
                {
                    devbutton.Items.Add(new RibbonSeparator());
                }
                else
                {
                    // Parses the type back from its own ToString, ignoring case. The lowercase
                    // name, such as mesh1dsegment for MESH1DSEGMENT, becomes the item name that is
                    // passed to XInfo.
                    XDevAction.Type xType = (XDevAction.Type)Enum.Parse(typeof(XDevAction.Type), menus[i][0], true);
                    RibbonMenuItem menuItem = new RibbonMenuItem();
                    menuItem.Name = xType.ToString().ToLowerInvariant();
                    menuItem.Header = menus[i][1];
                    menuItem.ImageSource = WidgetUtil.GetImageSource(menus[i][2]);
                    // TriggerFocusLost runs first; then a new XDevAction of the captured type runs
                    // through an XRunner.
                    menuItem.Click += delegate (object s, RoutedEventArgs a)
                    {
                        mainWindow.TriggerFocusLost();
                        XRunner xRunner = new XRunner();
                        XDevAction dxf = new XDevAction(xType);
                        xRunner.Run(dxf, new XInfo(menuItem.Name));
                        a.Handled = true;
                    };
                    devbutton.Items.Add(menuItem);
                }
            }
            xfilesgroup.Items.Add(devbutton);
            xbuilder = new XFileMenuBuilder("testapplications", false);
            if (xbuilder.HasXFiles())
            {
                CsRibbonMenuButton xbutton = new CsRibbonMenuButton();
                xbutton.Name = "DevButton" + nfixes;
                xbutton.SmallImageSource = WidgetUtil.GetImageSource("dev_app.png");
                xbutton.LargeImageSource = WidgetUtil.GetImageSource("dev_app_medium.png", 32);
                xbutton.Label = "Generate App";
                xbuilder.AddMenuItems(mainWindow, xbutton);
                xfilesgroup.Items.Add(xbutton);
            }

            RibbonButton runbutton = MakeSmallDevelopButton(nfixes++);
            runbutton.SmallImageSource = WidgetUtil.GetImageSource("dev_run.png");
            runbutton.Label = "Run XML X-File";
            runbutton.Click += delegate (object s, RoutedEventArgs e)
            {
                OpenFileDialog fileDialog = new OpenFileDialog();
                fileDialog.Filter = "XML X-File (.xml)|*.xml";
                bool? ok = fileDialog.ShowDialog();
                // ShowDialog returns a nullable bool, and only an explicit true runs the chosen
                // file.
                if (ok == true)
                {
                    RunXMLXFile(fileDialog.FileName);
                    e.Handled = true;
                }
            };
            xfilesgroup.Items.Add(runbutton);
            RibbonButton saveButton = MakeSmallDevelopButton(nfixes++);
            saveButton.SmallImageSource = WidgetUtil.GetImageSource("dev_save_xfile.png");
            saveButton.Label = "Save XML X-file";
            saveButton.Click += delegate (object s, RoutedEventArgs e)
            {
                WidgetUtil.RunAction(mainWindow, "savexmlxfile");
            };
            xfilesgroup.Items.Add(saveButton);
            RibbonButton savebutton2 = MakeSmallDevelopButton(nfixes++);
            savebutton2.SmallImageSource = WidgetUtil.GetImageSource("dev_save.png");
            savebutton2.Label = "Save Java X-File";
            savebutton2.Click += delegate (object s, RoutedEventArgs e)
            {
                WidgetUtil.RunAction(mainWindow, "savexfile");
            };
            xfilesgroup.Items.Add(savebutton2);
            RibbonButton addcommentbutton = MakeSmallDevelopButton(nfixes++);
            addcommentbutton.SmallImageSource = WidgetUtil.GetImageSource("dev_add_xfile_comment.png");
            addcommentbutton.Label = "Add X-File Comment";
            addcommentbutton.Click += delegate (object s, RoutedEventArgs e)
            {
                WidgetUtil.RunAction(mainWindow, "addxfilecomment");
            };
            xfilesgroup.Items.Add(addcommentbutton);
            RibbonButton addSaveImageXFileButton = MakeSmallDevelopButton(nfixes++);
            addSaveImageXFileButton.SmallImageSource = WidgetUtil.GetImageSource("dev_image.png");
            addSaveImageXFileButton.Label = "Add X-File SaveImage Command";
            addSaveImageXFileButton.Click += delegate (object s, RoutedEventArgs e)
            {
                WidgetUtil.RunAction(mainWindow, "addxfiledocfig");
            };
            xfilesgroup.Items.Add(addSaveImageXFileButton);
            RibbonButton normalizeButton = MakeSmallDevelopButton(nfixes++);
            normalizeButton.SmallImageSource = WidgetUtil.GetImageSource("dev_save_xfile.png");
            normalizeButton.Label = "Normalize XML-X File";
            normalizeButton.Click += delegate (object s, RoutedEventArgs e)
            {
                WidgetUtil.RunAction(mainWindow, "normalizexmlxfile");
            };
            normalizeButton.ToolTip = "Re-saves an existing XML X-file in normalized form.";
            xfilesgroup.Items.Add(normalizeButton);
            RibbonButton saveAppButton = MakeSmallDevelopButton(nfixes++);
            saveAppButton.SmallImageSource = WidgetUtil.GetImageSource("dev_save_xfile.png");
            saveAppButton.Label = "Save App XML X-File";
            saveAppButton.Click += delegate (object s, RoutedEventArgs e)
            {
                WidgetUtil.RunAction(mainWindow, "saveappxmlxfile");
            };
            saveAppButton.ToolTip = "Saves an XML X-file for generating the app part of the current application.";
            xfilesgroup.Items.Add(saveAppButton);
            RibbonButton saveAppTestButton = MakeSmallDevelopButton(nfixes++);
            saveAppTestButton.SmallImageSource = WidgetUtil.GetImageSource("dev_save_xfile_test.png");
            saveAppTestButton.Label = "Save App XML-X Test";
            saveAppTestButton.Click += delegate (object s, RoutedEventArgs e)
            {
                WidgetUtil.RunAction(mainWindow, "saveappxmlxtest");
            };
            saveAppTestButton.ToolTip = "Saves an XML X-file containing the commands between Run Application and Close Application.";
            xfilesgroup.Items.Add(saveAppTestButton);
            developTab.Items.Add(xfilesgroup);
            RibbonGroup testGroup = new RibbonGroup();
            testGroup.Name = "DevTest";
            testGroup.Header = "Test";
            RibbonButton runtestsbutton = MakeSmallDevelopButton(nfixes++);
            runtestsbutton.LargeImageSource = WidgetUtil.GetImageSource("test_runner_medium.png", 32);
            runtestsbutton.Label = "Test Runner";
            runtestsbutton.Click += delegate (object s, RoutedEventArgs e)
            {
                mainWindowView.StartTestRunner();
            };
            testGroup.Items.Add(runtestsbutton);
            RibbonButton formbutton = MakeSmallDevelopButton(nfixes++);
            formbutton.SmallImageSource = WidgetUtil.GetImageSource("app_dialog_preview.png", 32);
            formbutton.LargeImageSource = WidgetUtil.GetImageSource("app_dialog_preview_32.png", 32);
            formbutton.Label = "Run Form";
            formbutton.Click += delegate (object s, RoutedEventArgs e)
            {
                WidgetUtil.RunAction(mainWindow, "runmodelform");
            };
            testGroup.Items.Add(formbutton);
            RibbonButton dumbout = MakeSmallDevelopButton(nfixes++);
            dumbout.SmallImageSource = WidgetUtil.GetImageSource("dev_dump_elements_medium.png", 32);
            dumbout.LargeImageSource = WidgetUtil.GetImageSource("dev_dump_elements_medium.png", 32);
            dumbout.Label = "Dump Elements to XML";
            dumbout.Click += delegate (object s, RoutedEventArgs e)
            {
                WidgetUtil.RunAction(mainWindow, "dumpelements");
            };
            testGroup.Items.Add(dumbout);

            RibbonButton checkoutlicense = MakeSmallDevelopButton(nfixes++);
            checkoutlicense.SmallImageSource = WidgetUtil.GetImageSource("dev_check_out_license_medium.png", 32);
            checkoutlicense.LargeImageSource = WidgetUtil.GetImageSource("dev_check_out_license_medium.png", 32);
            checkoutlicense.Label = "Can Check Out Licenses";
            checkoutlicense.Click += delegate (object s, RoutedEventArgs e)
            {
                WidgetUtil.RunAction(mainWindow, "checkout_license");
            };
            testGroup.Items.Add(checkoutlicense);

            string[] TEST_TOPICS = {"geom_Helix", "mesh_Sweep", "sol_Vanka", "dataset_Contour", "result_ParticleTrajectories", ""};
            RibbonButton remotedocwindow = MakeSmallDevelopButton(nfixes++);
            remotedocwindow.Label = "Remote Doc Client";
            remotedocwindow.SmallImageSource = WidgetUtil.GetImageSource("dev_dynamic_help.png", 32);
            remotedocwindow.LargeImageSource = WidgetUtil.GetImageSource("dev_dynamic_help_32.png", 32);
            remotedocwindow.Click += delegate (object s, RoutedEventArgs e)
            {
                // Post-increment followed by modulo 6 cycles through the six topics: clicks one to
                // seven use indexes 0, 1, 2, 3, 4, 5 and 0.
                int num = drCtr++%6;
                DocRemoteClient.ShowHelp(TEST_TOPICS[num]);
            };
            testGroup.Items.Add(remotedocwindow);
            developTab.Items.Add(testGroup);
            ribbon.Items.Add(developTab);
        }

        /// <summary>
        /// Runs an XML X-File with output saved and the file's folder as the DirectoryPath. The
        /// player's Reset flag is copied, and its opposite marks the run as an app.
        /// </summary>
        private void RunXMLXFile(string filePath)
        {
            XMLPlayer xmlPlayer = new XMLPlayer(filePath);
            XRunner xRunner = new XRunner();
            XInfo xInfo = new XInfo(filePath);
            xInfo.Reset = xmlPlayer.Reset;
            xInfo.IsGuiTest = false;
            xInfo.IsModelTest = false;
            xInfo.SaveOutput = true;
            xInfo.IsApp = !xmlPlayer.Reset;
            xInfo.DirectoryPath = Path.GetDirectoryName(filePath);
            xRunner.Run(xmlPlayer, xInfo);
        }

        /// <summary>
        /// Makes a develop button named DevButton plus the number, with a default small icon and a
        /// placeholder label; callers replace the label and usually the icon.
        /// </summary>
        private RibbonButton MakeSmallDevelopButton(int nr)
        {
            RibbonButton button = new CsRibbonButton();
            button.SmallImageSource = WidgetUtil.GetImageSource("rennetor_small.png");
            button.Name = "DevButton" + nr;
            button.Label = "Button " + nr;
            return button;
        }

        /// <summary>
        /// Collects the ribbon parts to block. A tab flagged BlockWithGUI is added whole; any other
        /// tab adds its own blocking elements. The quick access toolbar, the application menu and a
        /// help pane content that is a FrameworkElement are added whenever present.
        /// </summary>
        public List<FrameworkElement> GetBlockingRibbonElements()
        {
            List<FrameworkElement> list = new List<FrameworkElement>();
            foreach (CsRibbonTab nTab in ribbon.Items.OfType<CsRibbonTab>())
            {
                if (nTab.BlockWithGUI)
                {
                    list.Add(nTab);
                }
                else
                {
                    nTab.GetBlockingRibbonElements(list);
                }
            }
            if (ribbon.QuickAccessToolBar != null)
            {
                list.Add(ribbon.QuickAccessToolBar);
            }
            if (ribbon.ApplicationMenu != null)
            {
                list.Add(ribbon.ApplicationMenu);
            }
            if (ribbon.HelpPaneContent is FrameworkElement)
            {
                list.Add(ribbon.HelpPaneContent as FrameworkElement);
            }
            return list;
        }

        /// <summary>
        /// Reports a blocked element's new enabled state to the main window; it is attached here to
        /// the quick access toolbar.
        /// </summary>
        private void BlockedRibbonElement_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            FrameworkElement element = sender as FrameworkElement;
            if (element != null)
            {
                mainWindow.UpdateRibbonTabEnableMap(element, element.IsEnabled);
            }
        }

        /// <summary>
        /// Handles every selection change. A newly selected tab other than Develop triggers focus
        /// loss and records a setToolbarContext command with the tab name and, when the tab has a
        /// header, Text and that header. Then, if the fullwindow view is visible and a tab is
        /// selected, full window mode is left.
        /// </summary>
        private void addEventHandlers()
        {
            ribbon.SelectionChanged += delegate (object s, SelectionChangedEventArgs e)
            {
                // Record the newly selected tab.
                CsRibbonTab tab = ribbon.SelectedItem as CsRibbonTab;
                if (tab != null && !(tab.Name.Equals("Develop")))
                {
                    mainWindow.TriggerFocusLost();
                    String name = tab.Name;
                    // HasHeader guards the ToString call; a tab without a header records no
                    // arguments.
                    String header = (tab.HasHeader) ? tab.Header.ToString() : null;
                    String[] argList = (header != null) ? new string[] { "Text", header } : null;
                    Command cmd = new IxteTia.Bridge.AddRecordingCommand(mainWindow, AddRecordingCommand.XCommand.setToolbarContext, null, name, argList);
                    mainWindow.CommandManager.Run(cmd);

                }

                IDesktopView view = mainWindowView.GetView("fullwindow");
                if (view != null && view.IsViewVisible() && ribbon.SelectedValue != null)
                {
                    mainWindow.CommandManager.Run(new LeaveFullWindowModeCommand(mainWindow));
                }
            };
        }
    }
}
