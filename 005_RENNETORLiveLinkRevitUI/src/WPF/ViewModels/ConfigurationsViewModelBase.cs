/*
 * Holds the list of the synchronization settings dialog and the state of its buttons. Each button
 * command only calls a handler the owner assigns, passing the selected configuration where one is
 * needed. All commands except Cancel and Help are built through Command, so they also wait for
 * CanExecute. AddConfiguration subscribes each configuration to Activated, which clears the other
 * rows' flags and reports the active one through OnConfigurationSetActive. The static delegates
 * are shared by every instance and are read on configuration renames and by the preview condition.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using RENNETOR.LiveLink.Revit.Interfaces;

namespace RENNETOR.LiveLink.Revit.WPF.ViewModels
{
    /// <summary>
    /// The configurations list of the "Synchronization Settings" dialog, without the WPF-typed
    /// progress member that ConfigurationsViewModel adds: the list, the selected and the active
    /// configuration, the buttons' commands (each calls the handler the dialog's owner sets) and
    /// the progress values.
    /// </summary>
    public class ConfigurationsViewModelBase : ViewModelBase
    {
        private Configuration selectedConfiguration;
        private bool canExecute;
        private double progressValue;
        private string progressMessage;

        public ConfigurationsViewModelBase()
        {
            NewCommand = Command(() => OnNewConfiguration?.Invoke());
            NewFromViewCommand = Command(() => OnNewConfigurationFromView?.Invoke());
            // Edit, Duplicate, Delete and Preview need a selection; setting SelectedConfiguration
            // refreshes them.
            EditCommand = Command(() => OnEditConfiguration?.Invoke(SelectedConfiguration), () => SelectedConfiguration != null);
            DuplicateCommand = Command(() => OnDuplicateConfiguration?.Invoke(SelectedConfiguration), () => SelectedConfiguration != null);
            DeleteCommand = Command(() => OnDeleteConfiguration?.Invoke(SelectedConfiguration), () => SelectedConfiguration != null);
            // Preview also needs selected rooms or a selected view, as reported by the owner's
            // static delegates.
            PreviewCommand = Command(() => OnPreviewConfiguration?.Invoke(SelectedConfiguration), () => SelectedConfiguration != null && CanPreview(SelectedConfiguration));
            ClearAllCommand = Command(() => OnClearAllCommand?.Invoke(), () => Configurations.Any());
            OkCommand = Command(() => OnOk?.Invoke());
            // These two are built directly, without the CanExecute gate, so Cancel and Help work
            // while data loads.
            CancelCommand = new RelayCommand(() => OnCancel?.Invoke());
            HelpCommand = new RelayCommand(() => OnHelp?.Invoke());
        }

        /// <summary>Renaming a configuration calls this (the dialog updates its XML).</summary>
        public static Action<Configuration> OnConfigurationNameChangedAction { get; set; }

        /// <summary>
        /// Static, so all instances and CanPreview share one delegate. When it is unset, a
        /// configuration counts as having no rooms.
        /// </summary>
        public static Func<Configuration, int> GetSelectedRoomsCount { get; set; }

        public static Func<Configuration, bool> IsViewSelectedForSynchronization { get; set; }

        public ObservableCollection<Configuration> Configurations { get; } = new ObservableCollection<Configuration>();

        public Configuration SelectedConfiguration
        {
            get { return selectedConfiguration; }
            // RefreshCommands makes bound buttons re-query their conditions after the selection
            // changes.
            set { selectedConfiguration = value; OnPropertyChanged(nameof(SelectedConfiguration)); RefreshCommands(); }
        }

        public bool SaveSettings { get; set; }

        /// <summary>False while the model data loads: no command but Cancel and Help runs.</summary>
        public bool CanExecute
        {
            get { return canExecute; }
            // Every gated command includes this flag in its condition, so all of them are
            // refreshed.
            set { canExecute = value; OnPropertyChanged(nameof(CanExecute)); RefreshCommands(); }
        }

        public double ProgressValue
        {
            get { return progressValue; }
            set { progressValue = value; OnPropertyChanged(nameof(ProgressValue)); }
        }

        public string ProgressMessage
        {
            get { return progressMessage; }
            set { progressMessage = value; OnPropertyChanged(nameof(ProgressMessage)); }
        }

        public Action OnProgressChange { get; set; }

        public Action<Configuration> OnEditConfiguration { get; set; }
        public Action OnHelp { get; set; }
        public Action OnCancel { get; set; }
        public Action OnOk { get; set; }
        public Action OnNewConfiguration { get; set; }
        public Action OnNewConfigurationFromView { get; set; }
        public Action<Configuration> OnPreviewConfiguration { get; set; }
        public Action<Configuration> OnDeleteConfiguration { get; set; }
        public Action<Configuration> OnDuplicateConfiguration { get; set; }
        public Action OnClearAllCommand { get; set; }
        public Action<Configuration> OnConfigurationSetActive { get; set; }

        public RelayCommand NewCommand { get; }
        public RelayCommand NewFromViewCommand { get; }
        public RelayCommand EditCommand { get; }
        public RelayCommand DuplicateCommand { get; }
        public RelayCommand DeleteCommand { get; }
        public RelayCommand PreviewCommand { get; }
        public RelayCommand ClearAllCommand { get; }
        public RelayCommand OkCommand { get; }
        public RelayCommand CancelCommand { get; }
        public RelayCommand HelpCommand { get; }

        public string Title { get; private set; }
        public string NewText { get; private set; }
        public string NewFromViewText { get; private set; }
        public string EditText { get; private set; }
        public string DuplicateText { get; private set; }
        public string DeleteText { get; private set; }
        public string PreviewText { get; private set; }
        public string ClearAllText { get; private set; }
        public string SaveSettingsText { get; private set; }
        public string OkText { get; private set; }
        public string CancelText { get; private set; }
        public string HelpText { get; private set; }

        public void Localize(ILocalization localization)
        {
            Title = localization.LocalizeAndCapitalizeAll("Synchronization_Settings");
            NewText = localization.Localize("New");
            NewFromViewText = localization.Localize("New_from_View");
            EditText = localization.Localize("Edit");
            DuplicateText = localization.Localize("Duplicate");
            DeleteText = localization.Localize("Delete");
            PreviewText = localization.Localize("Preview");
            ClearAllText = localization.Localize("Clear_All");
            SaveSettingsText = localization.Localize("Save_synchronization_settings_in_the_model");
            OkText = localization.Localize("OK");
            CancelText = localization.Localize("Cancel");
            HelpText = localization.Localize("Help");
        }

        public Configuration AddConfiguration(string name, string id, bool active)
        {
            // The object initializer sets Name starting from null, so creating a configuration is
            // not reported as a rename.
            return AddConfiguration(new Configuration { Name = name, Id = id, Active = active });
        }

        public Configuration AddConfiguration(Configuration configuration)
        {
            // Appends the configuration at the end of the list.
            return AddConfiguration(configuration, Configurations.Count);
        }

        public Configuration AddConfiguration(Configuration configuration, int index)
        {
            // Subscribes before inserting. The new item then becomes the selection, which
            // refreshes the commands.
            configuration.Activated += ConfigurationActivated;
            Configurations.Insert(index, configuration);
            SelectedConfiguration = configuration;
            return configuration;
        }

        /// <summary>One configuration is active: the others become inactive, and the owner is told.</summary>
        private void ConfigurationActivated(Configuration activated)
        {
            // Configurations that are not in this list are ignored.
            if (!Configurations.Contains(activated))
            {
                return;
            }

            // Setting the others to false raises no further Activated, because only a true value
            // raises it.
            foreach (var configuration in Configurations.Where(c => c != activated))
            {
                configuration.Active = false;
            }

            OnConfigurationSetActive?.Invoke(activated);
        }

        /// <summary>A configuration can be previewed when it has rooms or a view to synchronize.</summary>
        private static bool CanPreview(Configuration configuration)
        {
            // Either source is enough, and an unset delegate counts as false. For example, a
            // configuration with 0 rooms but a selected view gives true.
            return (GetSelectedRoomsCount != null && GetSelectedRoomsCount(configuration) > 0)
                || (IsViewSelectedForSynchronization != null && IsViewSelectedForSynchronization(configuration));
        }

        private void RefreshCommands()
        {
            // Cancel and Help are left out because they have no condition to re-check.
            foreach (var command in new[] { NewCommand, NewFromViewCommand, EditCommand, DuplicateCommand, DeleteCommand, PreviewCommand, ClearAllCommand, OkCommand })
            {
                command?.RaiseCanExecuteChanged();
            }
        }

        private RelayCommand Command(Action execute, Func<bool> condition = null)
        {
            // A gated command needs CanExecute and its own condition together. CanExecute starts
            // false, so none of them runs until the owner sets it.
            return new RelayCommand(execute, () => CanExecute && (condition == null || condition()));
        }
    }
}
