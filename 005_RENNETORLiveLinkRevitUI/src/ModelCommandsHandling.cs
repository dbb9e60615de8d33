/*
 * Runs a modal dialog for managing synchronization configurations in Revit and keeps a working XML
 * copy of them in step with a WPF view model. DisplayConfigurations loads the provider's
 * configuration nodes into tempConfigurations, fills the view model, wires its callbacks and shows
 * the window owned by the Revit main window. On the first ContentRendered it loads model data
 * (rooms grouped by level, elements grouped by category, views), pumping the dispatcher so the
 * progress bar repaints. Each editing callback (new, from view, duplicate, delete, rename,
 * activate, edit settings) changes both the view model and tempConfigurations, and validation
 * reads the XML to flag empty configurations. Only OK hands the XML back to the provider and saves
 * the save-settings flag.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using RENNETOR.LiveLink.Revit.WPF;
using RENNETOR.LiveLink.Revit.Interfaces;
using RENNETOR.LiveLink.Revit.Utils;
using System;
using System.Xml.Linq;

using LiveLinkForRevitUtils;
using LiveLinkForRevitUtils.AssocHandling;
using Rennetor.LiveLink.ApplicationsLaunching;
using System.Windows.Threading;
using RENNETOR.LiveLink.Revit.WPF.ViewModels;
using RENNETOR.LiveLink.Revit.UI.Properties;

namespace RENNETOR.LiveLink.Revit.UI
{
    using Configuration = RENNETOR.LiveLink.Revit.WPF.ViewModels.Configuration;
    using AssocConfiguration = LiveLinkForRevitUtils.AssocHandling.Configuration;

    /// <summary>
    /// Holds one dialog session: the window fields, the view models and tempConfigurations are
    /// shared by all callbacks and are only meaningful after DisplayConfigurations has run.
    /// </summary>
    internal class ModelCommandsHandling
    {
        /// <summary>
        /// Localization key, passed through LocalizeAndCapitalizeAll before it becomes the window
        /// title.
        /// </summary>
        private const string configurationsWindowTitle = "Synchronization_Settings";
        /// <summary>
        /// Localization key for the view-picker window opened by NewConfigurationFromView.
        /// </summary>
        private const string newFromViewWindowTitle = "Select_View";

        /// <summary>
        /// The main dialog; later dialogs (settings, view picker, preview) use it as their owner,
        /// and ApplyConfigurations closes it.
        /// </summary>
        private Window configurationsWindow;
        private Window configurationSettingsWindow;
        private readonly ILogger logger;
        private Window newFromViewWindow;

        private ConfigurationsView configurationsView;
        private ConfigurationSettingsViewModel configurationSettingsViewModel;
        private ConfigurationsViewModel configurationsViewModel;
        /// <summary>
        /// Result of ShowDialog; it is true only when ApplyConfigurations has set DialogResult
        /// before closing.
        /// </summary>
        internal bool? configurationsDialogResult;
        /// <summary>
        /// Guards the one-time model data load done on the first ContentRendered.
        /// </summary>
        private bool dataIsLoaded;

        /// <summary>
        /// Working copy of the configuration XML; every edit goes here and reaches the provider
        /// only through SetConfigurationNodes in ApplyConfigurations.
        /// </summary>
        private XDocument tempConfigurations;

        private readonly IModelDataProvider modelDataProvider;
        /// <summary>
        /// Null until LoadData runs; CreateNewConfiguration, UpdateDefaultConfiguration,
        /// EditConfiguration and the view picker all read it, so they need the load to have
        /// finished.
        /// </summary>
        private ModelData modelData;

        /// <summary>
        /// Read once in the constructor and used as the Win32 owner of the configurations window.
        /// </summary>
        public nint RevitWindowHandle { get; private set; }

        public IViewUtils ViewUtils { get; set; }

        /// <summary>
        /// ViewUtils must be assigned before the handle is read from it, and localization supplies
        /// the logger, so it cannot be null here.
        /// </summary>
        public ModelCommandsHandling(IModelDataProvider modelDataProvider, ILocalization localization, IViewUtils viewUtils)
        {
            ViewUtils = viewUtils;
            Localization = localization;
            this.logger = localization.Logger;
            this.modelDataProvider = modelDataProvider;
            this.RevitWindowHandle = this.ViewUtils.GetRevitWindowHandle();
        }

        /// <summary>
        /// Reads through to the view model, so it only works after DisplayConfigurations has
        /// created that view model.
        /// </summary>
        public bool SaveSettings => this.configurationsViewModel.SaveSettings;


        /// <summary>
        /// Builds modelData from the provider: rooms grouped into levels, then elements from those
        /// rooms grouped into categories, plus mass utilities and the 3D and level views. The
        /// progress presenter is passed on to GetElements.
        /// </summary>
        public void LoadData(IProgressPresenter progressPresenter)
        {
            // Cast throws if any returned room is not a SpatialElementItem.
            List<SpatialElementItem> rooms = modelDataProvider.GetRooms().Cast<SpatialElementItem>().ToList();
            List<LevelInfo> levels = new List<LevelInfo>();
            // Cluster the retrieved rooms into levels
            foreach (IGrouping<int, SpatialElementItem> group in rooms.GroupBy(r => r.Level))
            {
                // One LevelInfo per distinct room Level value, so a level with no rooms never
                // appears in the list.
                LevelInfo levelInfo = new LevelInfo();
                int itemKey = group.Key;
                levelInfo.LevelId = itemKey;

                // The Select runs while the ObservableCollection constructor enumerates it, so the
                // level's UniqueId ends up as the one carried by the group's last room.
                levelInfo.Rooms = new System.Collections.ObjectModel.ObservableCollection<RoomInfo>(group.Select(r => {
                    levelInfo.UniqueId = r.LevelUniqueId;
                    // Room number is the last space-separated token of the name: "Office 12" gives
                    // 12. For "Lobby" TryParse fails and sets the number to 0; the default 1
                    // survives only when the name has no tokens at all.
                    string[] splitName = r.Name.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);
                    int roomNumber = 1;
                    if(splitName.Length > 0)
                    {
                        // TryParse always writes its out value, so a failed parse replaces the
                        // preset 1 with 0.
                        int.TryParse(splitName[splitName.Length - 1], out roomNumber);
                    }
                    // Each RoomInfo records the group key as LevelId, so it matches
                    // levelInfo.LevelId.
                    return new RoomInfo() { Name = r.Name, LevelId = itemKey, LevelName = r.LevelName, UniqueId = r.UniqueId, RoomNumber = roomNumber };
                        }
                    )
                );

                // Use the first level name as name of level grouping
                levelInfo.Name = levelInfo.Rooms[0].LevelName;

                // Levels keep the order in which GroupBy first met each Level value.
                levels.Add(levelInfo);
            }

            // Keyed by CategoryId; the first element seen for an id supplies the category name.
            Dictionary<int, CategoryInfo> categories = new Dictionary<int, CategoryInfo>();
            // Elements are requested for every room's UniqueId; the result is a collection of
            // key/value pairs whose values are flattened below, and it is also stored whole in
            // ModelData.
            var elementsxx = modelDataProvider.GetElements(rooms.Select(r => { return r.UniqueId; }).ToList(), progressPresenter, Localization);
            foreach (var elementsByLevel in elementsxx.SelectMany(e => e.Value))
            {
                // Cluster the elements into categories
                CategoryInfo currentCategory = null;
                // A category already met is left as it is, so duplicates add nothing.
                if (categories.ContainsKey(elementsByLevel.CategoryId))
                {
                    currentCategory = categories[elementsByLevel.CategoryId];

                }
                else
                {
                    // New categories start disabled with no selections; configurations choose them
                    // through their own settings lists.
                    currentCategory = new CategoryInfo()
                    { 
                        Name = elementsByLevel.CategoryName, CategoryId = elementsByLevel.CategoryId, 
                        Enabled = false, CreateSelections = false
                    };
                    categories.Add(currentCategory.CategoryId, currentCategory);
                }
            }
           
            // rooms is stored as the SpatialElementItem list, while levels holds the RoomInfo
            // copies built above.
            modelData = new ModelData(rooms, levels, elementsxx, categories);
            // These are assigned after construction, so ModelData is usable only once LoadData has
            // returned.
            modelData.MassUtils = this.modelDataProvider.MassUtils;
            modelData.ThreeDimensionalViews = modelDataProvider.GetThreeDimensionalViews();
            modelData.LevelViews = modelDataProvider.GetLevelViews();
        }

        /// <summary>
        /// Blocks until the dialog closes. Model data is not loaded here but on first render, so
        /// the window appears before the long load starts.
        /// </summary>
        public void DisplayConfigurations(bool saveSettingsValue)
        {
            // Edits apply to this document, which goes back to the provider only when OK is
            // pressed.
            XNode configNodes = modelDataProvider.GetConfigurationNodes();
            this.tempConfigurations = new XDocument(configNodes);
            configurationsWindow = WindowsUtils.CreateRennetorGuiWindow(Localization.LocalizeAndCapitalizeAll(configurationsWindowTitle));
            // The handler loads data once the window is visible and then unsubscribes itself.
            configurationsWindow.ContentRendered += configurationsWindow_ContentRendered;
            configurationsViewModel = new ConfigurationsViewModel();
            configurationsViewModel.Localize(Localization);
            configurationsViewModel.SaveSettings = saveSettingsValue;
            // Expects a Configurations root whose Configuration children each hold Name, Id and
            // Selected. If one is missing, FirstOrDefault returns null and reading Value throws.
            XElement configurations = this.tempConfigurations.Element(AssocConfiguration.StringForConfigurations);
            foreach (XElement configNode in configurations.Elements(AssocConfiguration.StringForConfiguration))
            {
                // bool.Parse accepts only "True" or "False" in any case; any other Selected text
                // throws and stops the dialog from opening.
                this.configurationsViewModel.AddConfiguration(
                    configNode.Elements(AssocConfiguration.StringForName).FirstOrDefault().Value,
                    configNode.Elements(AssocConfiguration.StringForId).FirstOrDefault().Value,
                    bool.Parse(configNode.Elements(AssocConfiguration.StringForSelected).FirstOrDefault().Value));
            }

            // Commands stay disabled until the deferred data load has finished in
            // configurationsWindow_ContentRendered.
            configurationsViewModel.CanExecute = false;
            configurationsViewModel.OnEditConfiguration = EditConfiguration;
            configurationsViewModel.OnHelp = () => { HelpContents.OpenHelpDesk("livelinkrevit_synchronization_settings"); };
            configurationsViewModel.OnCancel = () => { configurationsWindow.Close(); };
            configurationsViewModel.OnOk = ApplyConfigurations;
            configurationsViewModel.OnNewConfiguration = NewConfiguration;
            configurationsViewModel.OnNewConfigurationFromView = NewConfigurationFromView;
            configurationsViewModel.OnPreviewConfiguration = PreviewConfiguration;
            configurationsViewModel.OnDeleteConfiguration = DeleteConfiguration;
            configurationsViewModel.OnClearAllCommand = ClearAllConfigurations;
            configurationsViewModel.OnDuplicateConfiguration = DuplicateConfiguration;
            // This is a static hook, so the handler from the most recently opened dialog is the
            // one every ConfigurationsViewModel calls.
            ConfigurationsViewModel.OnConfigurationNameChangedAction = ConfigurationNameChanged;
            configurationsViewModel.OnConfigurationSetActive = ConfigurationSetActive;
            this.configurationsView = new ConfigurationsView(this.configurationsViewModel);
            configurationsWindow.Content = this.configurationsView;
            configurationsWindow.SizeToContent = SizeToContent.WidthAndHeight;
            {
                // WPF cannot take a Win32 window as Owner directly; the interop helper sets the
                // Revit main window handle as owner so the dialog stays attached to Revit.
                System.Windows.Interop.WindowInteropHelper helper = new System.Windows.Interop.WindowInteropHelper(configurationsWindow)
                {
                    Owner = this.RevitWindowHandle
                };

                // Stays here until the window closes through ApplyConfigurations, cancel or the
                // close button.
                configurationsDialogResult = configurationsWindow.ShowDialog();
            }
        }

        /// <summary>
        /// Fills empty selections of the provider's default configuration with every level and
        /// every category in the model. Only the in-memory settings change; tempConfigurations is
        /// not written here. It needs modelData, so it runs after LaunchDataLoad.
        /// </summary>
        public void UpdateDefaultConfiguration()
        {
            var defaultConfigurationId = modelDataProvider.GetDefaultConfigurationId();
            // No match (unknown or absent default id) leaves everything unchanged.
            Configuration defaultConfiguration = configurationsViewModel.Configurations.Where(c => (c.Id) == defaultConfigurationId).FirstOrDefault();

            if (defaultConfiguration != null)
            {
                // Loads settings from the XML only when the configuration has none yet.
                this.UpdateConfigurationSettingsFromXml(defaultConfiguration);
                if (defaultConfiguration.ConfigurationSettings == null)
                {
                    defaultConfiguration.ConfigurationSettings = ConfigurationSettings.CreateDefaultSettings();
                }
                // Levels are filled in only when both rooms and levels are empty; a configuration
                // that lists rooms but no levels is left as is.
                if (defaultConfiguration.ConfigurationSettings.SelectedRooms != null && defaultConfiguration.ConfigurationSettings.SelectedRooms.Count() == 0 &&
                    defaultConfiguration.ConfigurationSettings.SelectedLevels != null && defaultConfiguration.ConfigurationSettings.SelectedLevels.Count == 0)
                {
                    defaultConfiguration.ConfigurationSettings.SelectedLevels.AddRange(modelData.Levels.Select(l => l.LevelId));
                }
                // When no elements are selected, every category id in modelData is added both as
                // selected and as one to create selections for.
                if (defaultConfiguration.ConfigurationSettings.SelectedElements != null && defaultConfiguration.ConfigurationSettings.SelectedElements.Count() == 0)
                { 
                    var cats = modelData.Categories.Select(c => { return c.Key; });
                    defaultConfiguration.ConfigurationSettings.SelectedCategories.AddRange(cats);
                    defaultConfiguration.ConfigurationSettings.CreateCategorySelections.AddRange(cats);
                }
            }
        }

        /// <summary>
        /// Refreshes the empty-warning flag on every configuration in the view model.
        /// </summary>
        private void ValidateConfigurations()
        {
            foreach (var configuration in configurationsViewModel.Configurations)
            {
                ValidateConfiguration(configuration);
            }
        }

        /// <summary>
        /// A configuration that synchronizes a view is empty when no view is stored for it; any
        /// other one is empty when it has no selected rooms and mass synchronization is off.
        /// Example: SynchronizeView False, SelectedLevels "3 5", SelectedRooms empty and Masses
        /// Synchronize False gives the localized text "Warning: Empty". All checks read
        /// tempConfigurations, not the in-memory settings.
        /// </summary>
        private void ValidateConfiguration(Configuration configuration)
        {
            // Null is ignored, so callers may pass a lookup result unchecked.
            if (configuration == null)
            {
                return;
            }

            bool hasError;
            if (IsSynchronizeViewUsed(configuration))
            {
                hasError = !IsViewSelectedForSynchronization(configuration);
            }
            else
            {
                hasError = GetSelectedRoomsCount(configuration) == 0 && !IsSynchronizingMassSelected(configuration);
            }

            if (hasError)
            {
                configuration.IsEmpty = true;
                // Both words are looked up in Localization, so the text follows the UI language.
                configuration.WarningText = string.Format("{0}: {1}", Localization.Localize("Warning"), Localization.Localize("Empty"));
            }
            else
            {
                configuration.IsEmpty = false;
                configuration.WarningText = string.Empty;
            }
        }
        
        /// <summary>
        /// Runs the deferred initialization once, after the first render, so the user already sees
        /// the window and its progress bar during the load.
        /// </summary>
        private void configurationsWindow_ContentRendered(object sender, EventArgs e)
        {
            if (!dataIsLoaded)
            {
                // Must come first: UpdateDefaultConfiguration and the later creation commands need
                // modelData.
                this.LaunchDataLoad();

                // Unsubscribed because ContentRendered can fire again on later renders.
                configurationsWindow.ContentRendered -= configurationsWindow_ContentRendered;
                this.UpdateDefaultConfiguration();
                // Static delegates let the view model recount rooms and check views from the
                // current XML whenever it needs to.
                ConfigurationsViewModel.GetSelectedRoomsCount = GetSelectedRoomsCount;
                ConfigurationsViewModel.IsViewSelectedForSynchronization = IsViewSelectedForSynchronization;
                ValidateConfigurations();
                // Enabled only after validation, so the user cannot act on configurations before
                // the data exists.
                this.configurationsViewModel.CanExecute = true;
            }
        }

        /// <summary>
        /// Loads model data on the UI thread while showing progress in the configurations view
        /// model, which also acts as the IProgressPresenter.
        /// </summary>
        private void LaunchDataLoad()
        {
            // Each progress change pumps the dispatcher so the progress bar can repaint while the
            // UI thread is busy loading.
            configurationsViewModel.OnProgressChange = () => { this.DoEvents(); };
            configurationsViewModel.ProgressVisibility = Visibility.Visible;
            configurationsViewModel.ProgressValue = 0;
            // Forces a layout pass so the progress bar is visible before the blocking load begins.
            configurationsWindow.UpdateLayout();

            this.LoadData(configurationsViewModel);
            // Set before the progress bar is hidden; a failing LoadData skips this and the rest of
            // the method.
            dataIsLoaded = true;

            configurationsViewModel.ProgressValue = 1;
            configurationsViewModel.ProgressVisibility = Visibility.Hidden;
        }

        /// <summary>
        ///   This method is dispatches dispatcher events
        ///   effectively giving control back to main thread for an instant
        ///   to let the UI have a chance to display itself and handle messages.
        /// </summary>
        public void DoEvents()
        {
            configurationsView.UpdateLayout();

            // Queues ExitFrame at Render priority and then runs a nested loop; that loop handles
            // the operations queued ahead of it, including rendering, until ExitFrame stops the
            // frame.
            var frame = new DispatcherFrame();
            Dispatcher.CurrentDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Render, new DispatcherOperationCallback(ExitFrame), frame);
            Dispatcher.PushFrame(frame);
        }
        /// <summary>
        /// Setting Continue to false ends the nested PushFrame loop started in DoEvents.
        /// </summary>
        public object ExitFrame(object f) { ((DispatcherFrame)f).Continue = false; return null; }

        /// <summary>
        /// Creates a configuration with a fresh GUID and the next free numbered name, and appends
        /// its node to the temp XML. Without given settings, it selects all levels and categories.
        /// Example: "Configuration 1" and "Configuration 3" exist, so the new one is "Configuration
        /// 4". A name matching "Prefix " followed by nothing, or by a number too large for int,
        /// counts as 0.
        /// </summary>
        private Configuration CreateNewConfiguration(string namePrefix = null, ConfigurationSettings configurationSettings = null)
        {
            // A new GUID keeps the Id unique, since every XML lookup in this class finds nodes by
            // Id.
            var configuration = new Configuration()
            {
                Id = Guid.NewGuid().ToString(),
            };
            string suggestedNamePrefix;
            if(namePrefix == null)
            {
                suggestedNamePrefix = "Configuration";
            }
            else { suggestedNamePrefix = namePrefix; }
            // The escaped prefix must be followed by one whitespace character and optional digits,
            // so "Configuration 2a" or "Configuration Copy1" are not counted.
            string regexMatch = "^" + System.Text.RegularExpressions.Regex.Escape(suggestedNamePrefix) + "\\s\\d*$";
            var sameNameConfigs = configurationsViewModel.Configurations.Where((Configuration c) => { return System.Text.RegularExpressions.Regex.IsMatch(c.Name, regexMatch); });
            int i = 1;
            if (sameNameConfigs.Count() > 0)
            {
                // Replace strips every "Prefix " occurrence and parses the rest; the largest
                // number plus one becomes the suffix.
                i = sameNameConfigs.Select((Configuration c) => { int n; return int.TryParse(c.Name.Replace((suggestedNamePrefix + " "), ""), out n) ? n : 0; }).Max() + 1;
            }
            configuration.Name = string.Format("{0} {1}", suggestedNamePrefix, i);
            // Settings passed in by the caller are used as they are, with no levels or categories
            // added.
            if (configurationSettings == null)
            {
                configurationSettings = ConfigurationSettings.CreateDefaultSettings();
                List<int> categoryList = modelData.Categories.Keys.ToList();
                configurationSettings.CreateCategorySelections.AddRange(categoryList);
                configurationSettings.SelectedLevels.AddRange(modelData.Levels.Select(li => li.LevelId));
                configurationSettings.SelectedCategories.AddRange(categoryList);
            }

            // Prepare the new configuration for storage
            XElement configurationNode = new XElement(AssocConfiguration.StringForConfiguration,
                new XElement(AssocConfiguration.StringForName, configuration.Name),
                new XElement(AssocConfiguration.StringForId, configuration.Id),
                new XElement(AssocConfiguration.StringForSelected, bool.FalseString),
                configurationSettings.ToXml(),
                SynchronizationOptions.GetDefaultSynchronizationOptions()
                );
            // Appended to the first Configurations element with Selected False, whether or not the
            // caller later makes the configuration active.
            tempConfigurations.Elements(AssocConfiguration.StringForConfigurations).FirstOrDefault().Add(configurationNode);

            configuration.ConfigurationSettings = configurationSettings;
            return configuration;
        }

        /// <summary>
        /// Adds a configuration with default-selected levels and categories; when it is the only
        /// one, it is made active.
        /// </summary>
        private void NewConfiguration()
        {
            Configuration configuration = CreateNewConfiguration();
            configurationsViewModel.AddConfiguration(configuration);
            if (configurationsViewModel.Configurations.Count == 1)
            {
                configurationsViewModel.Configurations[0].Active = true;
            }

            ValidateConfiguration(configuration);
        }

        /// <summary>
        /// Opens a modal view picker owned by the configurations window. OK with no view chosen
        /// does nothing and the picker stays open, because only CreateConfigurationFromView closes
        /// it.
        /// </summary>
        private void NewConfigurationFromView()
        {
            newFromViewWindow = WindowsUtils.CreateRennetorGuiWindow(Localization.LocalizeAndCapitalizeAll(newFromViewWindowTitle));
            newFromViewWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            SelectViewModel selectViewModel = new SelectViewModel();
            selectViewModel.Localize(Localization);
            selectViewModel.OnOk = () =>
            {
                if (selectViewModel.SelectedView != null)
                {
                    // A view counts as a level view when its UniqueId equals Item1 of an entry in
                    // modelData.LevelViews.
                    CreateConfigurationFromView(selectViewModel.SelectedView, modelData.LevelViews.Where((Tuple<string, string> t) => { return (t.Item1 == selectViewModel.SelectedView.UniqueId); }).Any());
                }
            };
            selectViewModel.OnCancel = CancelConfigurationFromView;
            selectViewModel.AddViews(modelData.ThreeDimensionalViews, modelData.LevelViews);

            SelectView selectView = new SelectView(selectViewModel);
            newFromViewWindow.Content = selectView;
            newFromViewWindow.Owner = configurationsWindow;
            newFromViewWindow.ShowDialog();
        }

        /// <summary>
        /// Builds settings from what the chosen view shows: levels, rooms, visible elements,
        /// visible categories and mass visibility.
        /// </summary>
        private void CreateConfigurationFromView(IViewInfo viewInfo, bool isLevelView)
        {
            // The picker is closed first, so an exception below still leaves it closed.
            newFromViewWindow.Close();

            IViewContents settings = this.modelDataProvider.GetViewSettings(viewInfo.UniqueId);

            ConfigurationSettings configurationSettings = ConfigurationSettings.CreateDefaultSettings();
            configurationSettings.SelectedLevels.AddRange(settings.Levels);
            configurationSettings.SelectedRooms.AddRange(settings.Rooms);
            configurationSettings.SelectedElements.AddRange(settings.VisibleElements);
            configurationSettings.SelectedCategories.AddRange(settings.CategoryIdsVisible);
            configurationSettings.CreateCategorySelections.AddRange(settings.CategoryIdsVisible);
            configurationSettings.MassSynchronization.Synchronize = settings.MassIsVisible;
            // Only non-level views turn on view synchronization for that view, and with it
            // selection creation; level views contribute their contents alone.
            if (isLevelView == false)
            {
                configurationSettings.ViewSynchronization.SynchronizeView = true;
                configurationSettings.ViewSynchronization.SelectedView = new List<IViewInfo> { viewInfo };
                configurationSettings.ViewSynchronization.CreateSelections = true;
            }

            // The prefix is the view name plus " Configuration", so a view "North" yields "North
            // Configuration 1" or the next free number.
            Configuration configuration = CreateNewConfiguration(
                viewInfo.Name + " " + "Configuration",
                configurationSettings);

            this.configurationsViewModel.AddConfiguration(configuration);
            if (configurationsViewModel.Configurations.Count == 1)
            {
                configurationsViewModel.Configurations[0].Active = true;
            }

            ValidateConfiguration(configuration);
        }

        private void CancelConfigurationFromView()
        {
            newFromViewWindow.Close();
        }

        /// <summary>
        /// Update xml if configuration name changed
        /// </summary>
        /// <param name="configuration">Changed configuration</param>
        private void ConfigurationNameChanged(Configuration configuration)
        {
            // The lookup uses literal element names, so they have to agree with the names the
            // nodes were written with; a rename on an unknown Id changes nothing.
            var configurationNode = tempConfigurations.Descendants("Configuration").Where((XElement c) => { return c.Descendants("Id").FirstOrDefault().Value == configuration.Id; }).FirstOrDefault();
            if (configurationNode != null)
            {
                var configurationNameNode = configurationNode.Elements(AssocConfiguration.StringForName).FirstOrDefault();
                {
                    if (configurationNameNode != null)
                    {
                        configurationNameNode.Value = configuration.Name;
                    }
                }
            }
        }

        /// <summary>
        ///     If a configuration was set active by its radio button, this method is called.
        ///     Its purpose is to set xml-wise all other configurations to be not active.
        ///     WPF-ViewModel-wise, other radio buttons were already set inactive automatically.
        /// </summary>
        /// <param name="activatedConfiguration">The active configuration</param>
        private void ConfigurationSetActive(Configuration activatedConfiguration)
        {
            // Walks every configuration node, so if Ids are unique exactly one node ends up True.
            foreach (XElement xmlConfig in this.tempConfigurations.Descendants("Configuration"))
            {
                if (xmlConfig.Element("Id").Value == activatedConfiguration.Id)
                {
                    xmlConfig.Element("Selected").Value = bool.TrueString;
                }
                else
                {
                    xmlConfig.Element("Selected").Value = bool.FalseString;
                }
            }
        }

        /// <summary>
        /// Counts space-separated ids in the stored SelectedRooms text, but returns 0 whenever
        /// SelectedLevels is empty. Example: levels "12 15" and rooms "101 102 103" give 3; empty
        /// levels give 0. A missing element throws, is logged and gives 0, and so does an unknown
        /// Id.
        /// </summary>
        private int GetSelectedRoomsCount(Configuration configuration)
        {
            try
            {
                foreach (XElement configurationNode in tempConfigurations.Descendants("Configuration"))
                {
                    if (configurationNode.Element("Id").Value == configuration.Id)
                    {
                        // If the number of levels is zero, the number of rooms must also be zero.
                        var levelCount = configurationNode.Element("ConfigurationSettings").Descendants("SelectedLevels").FirstOrDefault().Value.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries).Count();
                        // Rooms are only meaningful under a selected level, so stored room ids are
                        // ignored when no level is selected.
                        if (levelCount == 0)
                        {
                            return 0;
                        }

                        return configurationNode.Element("ConfigurationSettings").Descendants("SelectedRooms").FirstOrDefault().Value.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries).Count();
                    }
                }
            }
            catch (Exception ex)
            {
                if (logger != null)
                {
                    logger.LogException(ex);
                }
            }

            return 0;
        }

        /// <summary>
        /// Reads the first Synchronize under the first Masses node. No Masses node gives false; a
        /// missing Synchronize or unparsable text is logged and also gives false.
        /// </summary>
        private bool IsSynchronizingMassSelected(Configuration configuration)
        {
            var synchronizeMasses = false;
            try
            {
                var cfgNode = tempConfigurations.Descendants("Configuration").Where((XElement cn) => { return cn.Element("Id").Value == configuration.Id; }).FirstOrDefault();
                if (cfgNode != null)
                {
                    var massesNode = cfgNode.Descendants("Masses").FirstOrDefault();
                    if (massesNode != null)
                    {
                        synchronizeMasses = bool.Parse(massesNode.Descendants("Synchronize").FirstOrDefault().Value);
                    }
                }
            }
            catch (Exception ex)
            {
                if (logger != null)
                {
                    logger.LogException(ex);
                }
            }

            return synchronizeMasses;
        }

        /// <summary>
        /// Uses the first SynchronizeView descendant anywhere in the configuration node; if it is
        /// absent the result is false, and a parse error is logged and returns false.
        /// </summary>
        private bool IsSynchronizeViewUsed(Configuration configuration)
        {
            var synchronizeView = false;
            try
            {
                var cfgNode = tempConfigurations.Descendants("Configuration").Where(cn => { return cn.Element("Id").Value == configuration.Id; }).FirstOrDefault();
                if (cfgNode != null)
                {
                    var synchViewNode = cfgNode.Descendants("SynchronizeView").FirstOrDefault();
                    if (synchViewNode != null)
                    {
                        synchronizeView = bool.Parse(synchViewNode.Value);
                    }
                }
            }
            catch (Exception ex)
            {
                if (logger != null)
                {
                    logger.LogException(ex);
                }
            }

            return synchronizeView;
        }

        /// <summary>
        /// True when the stored SelectedViews node has at least one SelectedView child; the view's
        /// content is not checked.
        /// </summary>
        private bool IsViewSelectedForSynchronization(Configuration configuration)
        {
            bool hasViewSet = false;
            try
            {
                var cfgNode = this.tempConfigurations.Descendants("Configuration").Where(cn => { return cn.Element("Id").Value == configuration.Id; }).FirstOrDefault();
                if (cfgNode != null)
                {
                    var synchViewNode = cfgNode.Descendants("SelectedViews").FirstOrDefault();
                    if (synchViewNode != null)
                    {
                        hasViewSet = synchViewNode.Descendants("SelectedView").FirstOrDefault() != null ? true : false;
                    }
                }
            }
            catch (Exception ex)
            {
                if (logger != null)
                {
                    logger.LogException(ex);
                }
            }

            return hasViewSet;
        }

        /// <summary>
        ///     Creates a copy of a given configuration in the view model AND the temp xml.
        /// </summary>
        /// <param name="configuration">The configuration to copy</param>
        private void DuplicateConfiguration(Configuration configuration)
        {
            UpdateConfigurationSettingsFromXml(configuration);
            Configuration duplicate = new Configuration()
            {
                Id = Guid.NewGuid().ToString()
            };
            int i = 1;
            string suggestedNamePrefix = configuration.Name + " Copy";
            // Suffix counts up from 1 with no space: for "Main", with "Main Copy1" present the
            // copy becomes "Main Copy2".
            while (this.configurationsViewModel.Configurations.Where((Configuration c) => { return c.Name == (suggestedNamePrefix + i); }).Count() > 0)
            {
                i++;
            }
            duplicate.Name = suggestedNamePrefix + i;
            // When the original has no settings, duplicate.ConfigurationSettings stays null, and
            // the ToXml call below requires it.
            if (configuration.ConfigurationSettings != null)
            {
                // The copy gets lists of its own (not a shallow copy).
                duplicate.ConfigurationSettings = ConfigurationSettings.CopySettings(configuration.ConfigurationSettings, shallowCopy: false) ;
            }

            // Find original configuration in xml
            XElement originalConfig = this.tempConfigurations.Descendants("Configuration").Where((XElement c) => { return c.Descendants("Id").FirstOrDefault().Value == configuration.Id; }).FirstOrDefault();
            // Add duplicate configuration to xml
            originalConfig.AddAfterSelf(new XElement("Configuration",
                new XElement("Name", duplicate.Name),
                new XElement("Id", duplicate.Id),
                new XElement("Selected", bool.FalseString),
                duplicate.ConfigurationSettings.ToXml(),
                originalConfig.Descendants("SynchronizationOptions").FirstOrDefault()
                ));

            // Inserted right after the original in the list, matching where the node sits in the
            // XML.
            this.configurationsViewModel.AddConfiguration(duplicate,
                this.configurationsViewModel.Configurations.IndexOf(configuration) + 1);

            this.ValidateConfiguration(duplicate);
        }

        /// <summary>
        /// Empties both the view model and the XML root so that the two stay in step; the root
        /// element itself remains for new nodes.
        /// </summary>
        private void ClearAllConfigurations()
        {
            configurationsViewModel.Configurations.Clear();
            tempConfigurations.Element(AssocConfiguration.StringForConfigurations).RemoveNodes();
        }

        /// <summary>
        /// Removes from both the view model and the XML; the node is expected to exist, since
        /// Remove is called on the lookup result.
        /// </summary>
        private void DeleteConfiguration(Configuration configuration)
        {
            configurationsViewModel.Configurations.Remove(configuration);
            
            // Find configuration in temp xml by id
            this.tempConfigurations.Descendants("Configuration").Where((XElement c) => { return c.Descendants("Id").FirstOrDefault().Value == configuration.Id; }).FirstOrDefault().Remove();
        }

        /// <summary>
        /// Uses the in-memory settings when present, otherwise those stored in the XML.
        /// </summary>
        private void PreviewConfiguration(Configuration configuration)
        {
            UpdateConfigurationSettingsFromXml(configuration);
            this.PreviewConfigurationSettings(configuration.ConfigurationSettings, configurationsWindow);
        }

        /// <summary>
        /// Shows the provider's preview content modally over the given owner; closing it triggers
        /// DeletePreview.
        /// </summary>
        private void PreviewConfigurationSettings(ConfigurationSettings configurationSettings, Window owner)
        {
            Window previewWindow = WindowsUtils.CreateRennetorGuiWindow("Preview");
            previewWindow.Width = 500;
            previewWindow.Height = 500;
            previewWindow.ResizeMode = ResizeMode.CanResizeWithGrip;
            previewWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            previewWindow.Content = modelDataProvider.GetPreviewContent(configurationSettings);
            previewWindow.Closed += previewWindow_Closed;
            previewWindow.Owner = owner;
            previewWindow.ShowDialog();
        }

        /// <summary>
        /// Lets the provider remove what GetPreviewContent created.
        /// </summary>
        private void previewWindow_Closed(object sender, EventArgs e)
        {
            modelDataProvider.DeletePreview();
        }

        /// <summary>
        /// Apply changes by overwriting the original xml 
        /// with the temp xml holding the changed configurations,
        /// and close the window
        /// </summary>
        private void ApplyConfigurations()
        {
            // The only point where edits reach the provider; cancel or closing the window leaves
            // the provider's nodes as they were.
            modelDataProvider.SetConfigurationNodes(this.tempConfigurations);
            Settings.Default.SaveSynchronizationSettings = configurationsViewModel.SaveSettings;
            // The save-settings choice goes to the application's user settings, apart from the
            // configuration XML.
            Settings.Default.Save();

            // Setting DialogResult gives ShowDialog in DisplayConfigurations the value true.
            configurationsWindow.DialogResult = true;
            configurationsWindow.Close();
        }

        /// <summary>
        /// Lazily creates in-memory settings from the XML. Settings already present are never
        /// reloaded, so later XML changes must come from those settings, as
        /// ApplyConfigurationSettings does.
        /// </summary>
        private void UpdateConfigurationSettingsFromXml(Configuration configuration)
        {
            var matchedConfiguration = this.tempConfigurations.Descendants("Configuration").Where((XElement c) => { return c.Descendants("Id").FirstOrDefault().Value == configuration.Id; }).FirstOrDefault();
            if (configuration.ConfigurationSettings == null)
            {
                ConfigurationSettings configSettings = ConfigurationSettings.CreateDefaultSettings();
                var configSettingsXml = matchedConfiguration.Element("ConfigurationSettings");
                // A node without ConfigurationSettings gets default settings.
                if (configSettingsXml != null)
                {
                    configSettings.FromXml(configSettingsXml);
                }
                configuration.ConfigurationSettings = configSettings;
            }
        }

        /// <summary>
        /// Opens a modal settings editor over the configurations window with a fresh view model
        /// loaded from modelData and the configuration.
        /// </summary>
        public void EditConfiguration(Configuration configuration)
        {
            UpdateConfigurationSettingsFromXml(configuration);
            var title = Localization.Localize("Settings");
            this.configurationSettingsWindow = WindowsUtils.CreateRennetorGuiWindow(title + ": " + configuration.Name);

            this.configurationSettingsViewModel = new ConfigurationSettingsViewModel();
            this.configurationSettingsViewModel.Localize(Localization);
            this.configurationSettingsViewModel.LoadData(this.modelData, configuration);

            this.configurationSettingsViewModel.OnOk = () => { this.ApplyConfigurationSettings(configuration); };
            this.configurationSettingsViewModel.OnCancel = this.CancelConfigurationSettings;
            this.configurationSettingsViewModel.OnHelp = () => { HelpContents.OpenHelpDesk("livelinkrevit_configuration_settings"); };
            // Preview uses the editor's current, not yet applied settings.
            this.configurationSettingsViewModel.OnPreviewConfiguration = (Configuration c) => { PreviewConfigurationSettings(configurationSettingsViewModel.GetSettings(), configurationSettingsWindow); };
            var configurationSettingsView = new ConfigurationSettingsView(this.configurationSettingsViewModel);
            this.configurationSettingsWindow.Content = configurationSettingsView;
            // Cancel also lets the view abandon any edit still in progress.
            this.configurationSettingsViewModel.CancelEditAction = configurationSettingsView.CancelEdit;
            this.configurationSettingsWindow.Owner = this.configurationsWindow;
            this.configurationSettingsWindow.ShowDialog();
        }

        /// <summary>
        /// After the view model applies its changes, the configuration's settings are serialized
        /// into its XML node and the configuration is validated again.
        /// </summary>
        private void ApplyConfigurationSettings(Configuration configuration)
        {
            configurationSettingsViewModel.ApplyChanges();
            var configurationXml = this.tempConfigurations.Descendants("Configuration").Where((XElement c) => { return c.Descendants("Id").FirstOrDefault().Value == configuration.Id; }).FirstOrDefault();
            // An existing ConfigurationSettings element keeps its place and gets only its children
            // replaced; otherwise the new element is appended.
            var configSettingsNode = configurationXml.Element("ConfigurationSettings");
            if (configSettingsNode != null)
            {
                var configSettingsNodes = configuration.ConfigurationSettings.ToXml();
                configSettingsNode.ReplaceNodes(configSettingsNodes.Nodes());
            }
            else
            {
                var configSettingsNodes = configuration.ConfigurationSettings.ToXml();
                configurationXml.Add(configSettingsNodes);
            }

            configurationSettingsWindow.Close();
            // Dropped so the next EditConfiguration builds a fresh view model.
            this.configurationSettingsViewModel = null;
            // Validation runs last because it reads the XML just written.
            this.ValidateConfiguration(configuration);
        }
        
        /// <summary>
        /// Discards the editor's changes, leaving the configuration and XML untouched.
        /// </summary>
        private void CancelConfigurationSettings()
        {
            configurationSettingsViewModel.DiscardChanges();
            configurationSettingsWindow.Close();
            this.configurationSettingsViewModel = null;
        }

        /// <summary>
        /// Set in the constructor and used for titles, warning text and view model localization.
        /// </summary>
        public ILocalization Localization { get; private set; }
    }
}
