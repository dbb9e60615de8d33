/*
 * Exposes application settings as static properties: nine bool flags and one string, each reading
 * from and writing to the shared Properties.Settings.Default instance. Every getter returns the
 * value currently held in memory by that instance. Every setter stores the new value and then
 * saves the settings at once, so a change persists without a separate save step. Because all
 * properties share the one Default instance, a Save triggered by any setter also writes any other
 * pending changes made directly on that instance.
 */
namespace Settings53
{
    /// <summary>
    /// Holds no state of its own and only forwards to Properties.Settings.Default, so callers use
    /// it without creating an instance.
    /// </summary>
    public class SettingsRW
    {
        public static bool GenerateMaterialSelections
        {
            get
            {
                return global::Settings53.Properties.Settings.Default.GenerateMaterialSelections;
            }
            set
            {
                // The assignment must come before Save, or the old value would be written. If Save
                // throws, the exception reaches the caller while the in-memory value has already
                // changed.
                global::Settings53.Properties.Settings.Default.GenerateMaterialSelections = value;
                // Each set saves the whole settings store, so changing three flags in a row writes
                // it three times.
                global::Settings53.Properties.Settings.Default.Save();
            }
        }

        public static bool SaveParameterListInSWFile
        {
            get
            {
                return global::Settings53.Properties.Settings.Default.SaveParameterListInSWFile;
            }
            set
            {
                global::Settings53.Properties.Settings.Default.SaveParameterListInSWFile = value;
                global::Settings53.Properties.Settings.Default.Save();
            }
        }

        public static bool ShowSaveOptionsDialog
        {
            get
            {
                return global::Settings53.Properties.Settings.Default.ShowSaveOptionsDialog;
            }
            set
            {
                global::Settings53.Properties.Settings.Default.ShowSaveOptionsDialog = value;
                global::Settings53.Properties.Settings.Default.Save();
            }
        }

        public static bool SaveSWFile
        {
            get
            {
                return global::Settings53.Properties.Settings.Default.SaveSWFile;
            }
            set
            {
                global::Settings53.Properties.Settings.Default.SaveSWFile = value;
                global::Settings53.Properties.Settings.Default.Save();
            }
        }

        public static bool EmbedPathInSWFile
        {
            get
            {
                return global::Settings53.Properties.Settings.Default.EmbedPathInSWFile;
            }
            set
            {
                global::Settings53.Properties.Settings.Default.EmbedPathInSWFile = value;
                global::Settings53.Properties.Settings.Default.Save();
            }
        }

        public static bool EmbedSWFileInMph
        {
            get
            {
                return global::Settings53.Properties.Settings.Default.EmbedSWFileInMph;
            }
            set
            {
                global::Settings53.Properties.Settings.Default.EmbedSWFileInMph = value;
                global::Settings53.Properties.Settings.Default.Save();
            }
        }

        public static bool SelectServerAtStartup
        {
            get
            {
                return global::Settings53.Properties.Settings.Default.SelectServerAtStartup;
            }
            set
            {
                global::Settings53.Properties.Settings.Default.SelectServerAtStartup = value;
                global::Settings53.Properties.Settings.Default.Save();
            }
        }

        public static bool TransferSelectionsToRENNETOR
        {
            get
            {
                return global::Settings53.Properties.Settings.Default.TransferSelectionsToRENNETOR;
            }
            set
            {
                global::Settings53.Properties.Settings.Default.TransferSelectionsToRENNETOR = value;
                global::Settings53.Properties.Settings.Default.Save();
            }
        }
        public static bool SaveSelectionListInSWFile
        {
            get
            {
                return global::Settings53.Properties.Settings.Default.SaveSelectionListInSWFile;
            }
            set
            {
                global::Settings53.Properties.Settings.Default.SaveSelectionListInSWFile = value;
                global::Settings53.Properties.Settings.Default.Save();
            }
        }

        /// <summary>
        /// The only non-bool setting here. The setter stores the given string as is, with no check
        /// on its format.
        /// </summary>
        public static string LastLoadedVersion
        {
            get
            {
                return global::Settings53.Properties.Settings.Default.LastLoadedVersion;
            }
            set
            {
                // Same assign-then-save order as the flags above.
                global::Settings53.Properties.Settings.Default.LastLoadedVersion = value;
                global::Settings53.Properties.Settings.Default.Save();
            }
        }
    }
}
