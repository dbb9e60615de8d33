/*
 * Holds the user-scoped choice of whether synchronization settings are saved in the model. It is
 * read and written through the synchronized Default instance and only persisted when Save is
 * called.
 */
using System.Configuration;

namespace RENNETOR.LiveLink.Revit.UI.Properties
{
    /// <summary>The user's settings of the Revit link.</summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool SaveSynchronizationSettings
        {
            get { return (bool)this[nameof(SaveSynchronizationSettings)]; }
            set { this[nameof(SaveSynchronizationSettings)] = value; }
        }
    }
}
