/*
 * Backs the editor of one configuration. LoadData copies the model's levels, rooms and categories
 * into row objects, checked as the configuration's settings select them, and the view edits those
 * rows. GetSettings builds a new settings object from the rows; ApplyChanges stores it on the
 * configuration, and DiscardChanges reloads the rows instead. LoadData must run first, because the
 * other methods use the model data and configuration it keeps. The buttons only call the handlers
 * the owner sets, so closing the dialog and applying the edits are left to that owner.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using RENNETOR.LiveLink.Revit.Interfaces;

namespace RENNETOR.LiveLink.Revit.WPF.ViewModels
{
    /// <summary>
    /// The editor of one configuration: its levels and rooms, the categories of the elements in
    /// them, and masses. Edits stay here until ApplyChanges writes them to the configuration.
    /// </summary>
    public class ConfigurationSettingsViewModel : ViewModelBase
    {
        /// <summary>
        /// Kept by LoadData so that GetSettings can look up room elements and masses, and so that
        /// DiscardChanges can reload the rows.
        /// </summary>
        private ModelData modelData;
        private Configuration configuration;
        private bool synchronizeElements;
        private bool synchronizeMasses;

        public ConfigurationSettingsViewModel()
        {
            OkCommand = new RelayCommand(() => OnOk?.Invoke());
            CancelCommand = new RelayCommand(() => OnCancel?.Invoke());
            HelpCommand = new RelayCommand(() => OnHelp?.Invoke());
            // Passes the stored configuration, whose settings hold the edits only after
            // ApplyChanges has run.
            PreviewCommand = new RelayCommand(() => OnPreviewConfiguration?.Invoke(configuration));
        }

        public ObservableCollection<LevelInfo> Levels { get; } = new ObservableCollection<LevelInfo>();

        public ObservableCollection<CategoryInfo> Categories { get; } = new ObservableCollection<CategoryInfo>();

        public bool SynchronizeElements
        {
            get { return synchronizeElements; }
            set { synchronizeElements = value; OnPropertyChanged(nameof(SynchronizeElements)); }
        }

        public bool SynchronizeMasses
        {
            get { return synchronizeMasses; }
            set { synchronizeMasses = value; OnPropertyChanged(nameof(SynchronizeMasses)); }
        }

        public Action OnOk { get; set; }
        public Action OnCancel { get; set; }
        public Action OnHelp { get; set; }
        public Action<Configuration> OnPreviewConfiguration { get; set; }

        /// <summary>Ends an edit the view has open (set by the view).</summary>
        public Action CancelEditAction { get; set; }

        public RelayCommand OkCommand { get; }
        public RelayCommand CancelCommand { get; }
        public RelayCommand HelpCommand { get; }
        public RelayCommand PreviewCommand { get; }

        public string LevelsText { get; private set; }
        public string CategoriesText { get; private set; }
        public string SynchronizeElementsText { get; private set; }
        public string SynchronizeMassesText { get; private set; }
        public string PreviewText { get; private set; }
        public string OkText { get; private set; }
        public string CancelText { get; private set; }
        public string HelpText { get; private set; }

        public void Localize(ILocalization localization)
        {
            LevelsText = localization.Localize("Levels_and_rooms");
            CategoriesText = localization.Localize("Categories");
            SynchronizeElementsText = localization.Localize("Synchronize_elements");
            SynchronizeMassesText = localization.Localize("Synchronize_masses");
            PreviewText = localization.Localize("Preview");
            OkText = localization.Localize("OK");
            CancelText = localization.Localize("Cancel");
            HelpText = localization.Localize("Help");
        }

        /// <summary>Shows the model's levels, rooms and categories, checked as the configuration selects them.</summary>
        public void LoadData(ModelData modelData, Configuration configuration)
        {
            this.modelData = modelData;
            this.configuration = configuration;
            var settings = configuration.ConfigurationSettings;
            Levels.Clear();
            // Each level row gets its own room rows. Levels are matched to the settings by
            // LevelId, while rooms are matched by UniqueId in SelectedRooms.
            foreach (var level in modelData.Levels)
            {
                Levels.Add(new LevelInfo
                {
                    LevelId = level.LevelId,
                    UniqueId = level.UniqueId,
                    Name = level.Name,
                    Selected = settings.SelectedLevels.Contains(level.LevelId),
                    Rooms = new ObservableCollection<RoomInfo>(level.Rooms.Select(r => new RoomInfo
                    {
                        LevelId = r.LevelId, LevelName = r.LevelName, Name = r.Name, UniqueId = r.UniqueId, RoomNumber = r.RoomNumber,
                        Selected = settings.SelectedRooms.Contains(r.UniqueId),
                    })),
                });
            }

            Categories.Clear();
            // The Enabled box is checked from SelectedCategories and the CreateSelections box from
            // CreateCategorySelections, each independently.
            foreach (var category in modelData.Categories.Values)
            {
                Categories.Add(new CategoryInfo
                {
                    Name = category.Name,
                    CategoryId = category.CategoryId,
                    Enabled = settings.SelectedCategories.Contains(category.CategoryId),
                    CreateSelections = settings.CreateCategorySelections.Contains(category.CategoryId),
                });
            }

            SynchronizeElements = settings.SynchronizeElements;
            // A missing MassSynchronization block reads as not synchronizing masses.
            SynchronizeMasses = settings.MassSynchronization != null && settings.MassSynchronization.Synchronize;
        }

        /// <summary>
        /// The configuration's settings with the edits: the checked levels, the checked rooms on
        /// them, the checked categories and their elements in those rooms, and the model's masses
        /// when masses are synchronized.
        /// </summary>
        public ConfigurationSettings GetSettings()
        {
            // Fields this editor does not change are taken from CopySettings of the stored
            // settings; the lists below are then refilled in that object.
            var settings = ConfigurationSettings.CopySettings(configuration.ConfigurationSettings);
            var levels = Levels.Where(l => l.Selected).ToList();
            // Rooms count only on checked levels, so a checked room on an unchecked level is
            // dropped. For example, level A is checked with rooms r1 (checked) and r2, and level B
            // is unchecked with r3 checked; this gives rooms = [r1].
            var rooms = levels.SelectMany(l => l.Rooms).Where(r => r.Selected).Select(r => r.UniqueId).ToList();
            var categories = Categories.Where(c => c.Enabled).Select(c => c.CategoryId).ToList();
            Replace(settings.SelectedLevels, levels.Select(l => l.LevelId));
            Replace(settings.SelectedRooms, rooms);
            Replace(settings.SelectedCategories, categories);
            // A category keeps CreateSelections only while it is also enabled.
            Replace(settings.CreateCategorySelections, Categories.Where(c => c.Enabled && c.CreateSelections).Select(c => c.CategoryId));
            // Takes the elements listed in modelData.Elements under each chosen room's UniqueId,
            // skipping rooms that have no entry. Only elements of checked categories are kept, and
            // Distinct makes an element listed under two rooms appear once.
            Replace(settings.SelectedElements, rooms.Where(modelData.Elements.ContainsKey).SelectMany(r => modelData.Elements[r])
                .Where(e => categories.Contains(e.CategoryId)).Select(e => e.UniqueId).Distinct());
            settings.SynchronizeElements = SynchronizeElements;

            // A new mass block is built on each call. The floor and selection flags carry over
            // from the old block, and MassElements is filled only when masses are synchronized and
            // the model has MassUtils.
            var masses = new ConfigurationSettings.MassSynchronizationImplementer { Synchronize = SynchronizeMasses };
            if (settings.MassSynchronization != null)
            {
                masses.SynchronizeMassFloors = settings.MassSynchronization.SynchronizeMassFloors;
                masses.CreateSelections = settings.MassSynchronization.CreateSelections;
            }

            if (SynchronizeMasses && modelData.MassUtils != null)
            {
                masses.MassElements = modelData.MassUtils.GetMasses().ToList();
            }

            settings.MassSynchronization = masses;
            return settings;
        }

        public void ApplyChanges()
        {
            configuration.ConfigurationSettings = GetSettings();
        }

        /// <summary>Drops the edits: ends the view's open edit and shows the configuration as it is.</summary>
        public void DiscardChanges()
        {
            // The view's open edit is ended before LoadData clears and rebuilds the rows it is
            // bound to.
            CancelEditAction?.Invoke();
            LoadData(modelData, configuration);
        }

        private static void Replace<T>(List<T> list, IEnumerable<T> items)
        {
            // The items are materialized before Clear, so a sequence that reads this same list
            // still sees its old contents.
            var values = items.ToList();
            list.Clear();
            list.AddRange(values);
        }
    }
}
