/*
 * Represents one row of the settings dialog's configuration list, with its id, name, settings and
 * warning state. Changes to Name and Active notify the bound view. A rename also calls the static
 * handler on ConfigurationsViewModelBase. Activation raises Activated, which the list handles by
 * clearing the other rows' Active flags.
 */
using System;
using RENNETOR.LiveLink.Revit.Interfaces;

namespace RENNETOR.LiveLink.Revit.WPF.ViewModels
{
    /// <summary>A configuration as the dialog lists it: renaming it and making it active are reported.</summary>
    public class Configuration : ViewModelBase
    {
        private string name;
        private bool active;
        private bool isEmpty;
        private string warningText = string.Empty;

        public string Id { get; set; }

        public string Name
        {
            get
            {
                return name;
            }

            set
            {
                // Setting the same name again raises nothing, so the view is not notified and no
                // rename is reported.
                if (name == value)
                {
                    return;
                }

                // The first assignment, such as one from an object initializer, starts from null
                // and so is not reported as a rename; only later changes are.
                bool renamed = name != null;
                name = value;
                OnPropertyChanged(nameof(Name));
                if (renamed)
                {
                    ConfigurationsViewModelBase.OnConfigurationNameChangedAction?.Invoke(this);
                }
            }
        }

        public ConfigurationSettings ConfigurationSettings { get; set; }

        public bool IsEmpty
        {
            get { return isEmpty; }
            set { isEmpty = value; OnPropertyChanged(nameof(IsEmpty)); }
        }

        public string WarningText
        {
            get { return warningText; }
            set { warningText = value; OnPropertyChanged(nameof(WarningText)); }
        }

        /// <summary>Making a configuration active tells the list, which makes the others inactive.</summary>
        public bool Active
        {
            get
            {
                return active;
            }

            set
            {
                if (active == value)
                {
                    return;
                }

                active = value;
                OnPropertyChanged(nameof(Active));
                // Only turning a row on raises Activated. The list then sets the others to false,
                // which raises no second Activated, so the handling does not loop.
                if (value)
                {
                    Activated?.Invoke(this);
                }
            }
        }

        internal event Action<Configuration> Activated;
    }
}
