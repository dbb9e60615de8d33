/*
 * Mirrors the add-in settings as editable state for the preferences dialog. The constructor copies
 * each setting into a property, Execute opens PreferencesForm with this object, and
 * UpdatePreferences copies the properties back into the settings. Choices with two options are
 * stored as pairs of opposite flags (export or snapshot, detected or manual language), and the
 * Update…Setting methods keep each pair opposite and set the enabled state of the controls tied to
 * it. List indexes are converted to and from setting values with clamping, and every text property
 * asks the localisation resolver again on each read.
 */
using System;
using System.Drawing;
using System.Linq;
using Rennetor.LiveLink.Excel.Core.Interfaces;
using Rennetor.LiveLink.Excel.Core.Util;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    /// <summary>
    /// The preferences: holds the add-in settings while the preferences form edits them, and writes
    /// them back to the settings on OK.
    /// </summary>
    public class OpenPreferences : ICommand
    {
        /// <summary>
        /// Number of geometry detail levels. The detail list shows "1" to "10", and a setting value
        /// of n sits at index n − 1.
        /// </summary>
        private const int DetailLevels = 10;

        private readonly IExcelAddinSettings _Settings;
        private readonly ILocalisationResolver _Localisation;
        /// <summary>
        /// Language codes in the same order as the names in LanguageComboBox, so one index selects
        /// both a name and its code.
        /// </summary>
        private readonly string[] _LanguageCodes;

        public OpenPreferences(IRibbonServiceBuilder builder, IExcelAddinSettings settings)
        {
            if (builder == null) throw new ArgumentNullException("builder");
            _Settings = settings ?? throw new ArgumentNullException("settings");
            _Localisation = builder.CreateLocalisationResolver();
            // The empty-array fallback keeps both arrays non-null, so the later IndexOf and Length
            // calls need no null checks.
            _LanguageCodes = _Localisation.SupportedLanguageCodes ?? new string[0];
            LanguageComboBox = _Localisation.SupportedLanguageNames ?? new string[0];
            DetailComboBox = Enumerable.Range(1, DetailLevels).Select(i => i.ToString()).ToArray();

            FormatHeadersCheckBoxChecked = _Settings.Formatting;
            FrameRegionsCheckBoxChecked = _Settings.Frames;
            AutoWidthCheckBoxChecked = _Settings.AutoWidth;
            SplitCheckBoxChecked = _Settings.SplitValue;
            AutomaticParameterUpdateCheckBoxChecked = _Settings.AutomaticParameterUpdate;
            ThumbnailCheckBoxChecked = _Settings.Thumbnail;
            // The setting is a fraction and the track bar an integer percent: 0.5 becomes 50, and
            // 0.257 rounds to 26. Nothing here clamps the value; only the form's setter limits it
            // to 10–100.
            ScalingTrackBar = (int)Math.Round(_Settings.Scaling * 100);
            // Converts the 1-based detail level to a list index clamped to 0–9: level 4 gives 3,
            // level 15 gives 9, and level 0 gives 0.
            DetailComboBoxSelected = Math.Max(0, Math.Min(DetailLevels, _Settings.GeometryDetail) - 1);
            ExportRibbonButtonChecked = _Settings.InsertGraphics;
            SnapshotRibbonButtonChecked = !_Settings.InsertGraphics;
            ShowProgressCheckBoxChecked = _Settings.ShowProgress;
            ManualLanguageRibbonButtonChecked = _Settings.ManualLanguage;
            DetectedLanguageRibbonButtonChecked = !_Settings.ManualLanguage;
            // A code that is not in the list gives IndexOf −1, which becomes 0, the first
            // language. LanguageComboBoxEnabled is not set here and stays false until
            // UpdateDetectedLanguageSetting runs.
            LanguageComboBoxSelected = Math.Max(0, Array.IndexOf(_LanguageCodes, _Settings.Language));
            UseGraphicsCheckBoxChecked = _Settings.UseGraphics;
            ClassKitLicenseCheckBoxChecked = _Settings.ClassKitLicense;
            // Runs after the export flag is loaded, so the four scale-control enabled flags, which
            // otherwise start false, follow the loaded choice.
            UpdateExportRibbonSetting();
            Initialised = true;
        }

        /// <summary>
        /// Each label property calls the resolver on every read rather than caching the text.
        /// </summary>
        public string Title { get { return _Localisation.LocalizeAndCapitalize("Preferences", false); } }
        /// <summary>
        /// Builds a new Icon from the resource bitmap's handle on every read.
        /// </summary>
        public Icon FormIcon { get { return Icon.FromHandle(Properties.Resources.llexcel_preferences.GetHicon()); } }
        public string OkButton { get { return _Localisation.Localize("OK"); } }
        public string CancelButtonText { get { return _Localisation.Localize("Cancel"); } }
        public string DataFormattingGroupBox { get { return _Localisation.LocalizeAndCapitalize("Data_formatting", false); } }
        public string ParametersGroupBox { get { return _Localisation.LocalizeAndCapitalize("Parameters", false); } }
        public string GraphicsGroupBox { get { return _Localisation.LocalizeAndCapitalize("Graphics", false); } }
        public string ProgressBarGroupBox { get { return _Localisation.LocalizeAndCapitalize("Progress_bar", false); } }
        public string LanguageGroupBox { get { return _Localisation.LocalizeAndCapitalize("Language", false); } }
        public string ServerGroupBox { get { return _Localisation.LocalizeAndCapitalize("Server", false); } }
        public string FormatHeadersCheckBoxText { get { return _Localisation.Localize("Format_headers"); } }
        public string FrameRegionsCheckBoxText { get { return _Localisation.Localize("Frame_regions"); } }
        public string AutoWidthCheckBoxText { get { return _Localisation.Localize("Automatic_column_width"); } }
        public string SplitCheckBoxText { get { return _Localisation.Localize("Split_value_and_unit"); } }
        public string AutomaticParameterUpdateCheckBoxText { get { return _Localisation.Localize("Automatic_parameter_update"); } }
        public string ThumbnailCheckBoxText { get { return _Localisation.Localize("Save_thumbnail"); } }
        /// <summary>
        /// Labels placed before an input get their trailing colon added here, not in the localised
        /// string.
        /// </summary>
        public string GeometryDetailLabel { get { return string.Format("{0}:", _Localisation.Localize("Geometry_detail")); } }
        public string GraphicsScaleLabel { get { return string.Format("{0}:", _Localisation.Localize("Graphics_scale")); } }
        public string SmallLabel { get { return _Localisation.Localize("Small"); } }
        public string LargeLabel { get { return _Localisation.Localize("Large"); } }
        public string InsertGraphicsLabel { get { return string.Format("{0}:", _Localisation.Localize("Insert_graphics")); } }
        public string ExportRibbonButtonText { get { return _Localisation.Localize("Export"); } }
        public string SnapshotRibbonButtonText { get { return _Localisation.Localize("Snapshot"); } }
        public string ShowProgressCheckBoxText { get { return _Localisation.Localize("Show_progress"); } }
        public string DetectedLanguageRibbonButtonText { get { return _Localisation.Localize("Detected_language"); } }
        public string ManualLanguageRibbonButtonText { get { return _Localisation.Localize("Manual_language"); } }
        public string UseGraphicsCheckBoxText { get { return _Localisation.Localize("Use_graphics"); } }
        public string ClassKitLicenseCheckBoxText { get { return _Localisation.Localize("Class_kit_license"); } }

        public bool FormatHeadersCheckBoxChecked { get; set; }
        public bool FrameRegionsCheckBoxChecked { get; set; }
        public bool AutoWidthCheckBoxChecked { get; set; }
        public bool SplitCheckBoxChecked { get; set; }
        public bool AutomaticParameterUpdateCheckBoxChecked { get; set; }
        public bool ThumbnailCheckBoxChecked { get; set; }
        public string[] DetailComboBox { get; private set; }
        public int DetailComboBoxSelected { get; set; }
        /// <summary>
        /// Always true, so the detail list is never disabled.
        /// </summary>
        public bool DetailComboBoxEnabled { get { return true; } }
        public int ScalingTrackBar { get; set; }
        /// <summary>
        /// The four scale-related enabled flags are written only by UpdateExportRibbonSetting and
        /// always hold the same value.
        /// </summary>
        public bool ScalingTrackBarEnabled { get; private set; }
        public bool GraphicsScaleLabelEnabled { get; private set; }
        public bool SmallLabelEnabled { get; private set; }
        public bool LargeLabelEnabled { get; private set; }
        public bool ExportRibbonButtonChecked { get; set; }
        public bool SnapshotRibbonButtonChecked { get; set; }
        public bool ShowProgressCheckBoxChecked { get; set; }
        public bool DetectedLanguageRibbonButtonChecked { get; set; }
        public bool ManualLanguageRibbonButtonChecked { get; set; }
        public string[] LanguageComboBox { get; private set; }
        public int LanguageComboBoxSelected { get; set; }
        public bool LanguageComboBoxEnabled { get; private set; }
        public bool UseGraphicsCheckBoxChecked { get; set; }
        public bool ClassKitLicenseCheckBoxChecked { get; set; }
        public bool Initialised { get; private set; }

        public void Execute()
        {
            // The form is built around this object and disposed once the modal dialog closes;
            // Execute returns after the dialog ends, whichever button closed it.
            using (var form = new PreferencesForm(this))
            {
                form.ShowDialog();
            }
        }

        /// <summary>
        /// The scaling applies to exported graphics only; a snapshot keeps the bitmap's size.
        /// </summary>
        public void UpdateExportRibbonSetting()
        {
            // Export is the driving flag: Snapshot is derived from it, and the track bar and its
            // three labels are enabled only while Export is checked.
            SnapshotRibbonButtonChecked = !ExportRibbonButtonChecked;
            ScalingTrackBarEnabled = GraphicsScaleLabelEnabled = SmallLabelEnabled = LargeLabelEnabled = ExportRibbonButtonChecked;
        }

        public void UpdateSnapshotRibbonSetting()
        {
            // Inverts the snapshot choice into Export, then reuses the export update so both paths
            // end in the same state.
            ExportRibbonButtonChecked = !SnapshotRibbonButtonChecked;
            UpdateExportRibbonSetting();
        }

        /// <summary>
        /// The detected language takes the culture's; the list follows it and is disabled.
        /// </summary>
        public void UpdateDetectedLanguageSetting()
        {
            // Manual is derived from Detected, and the language list is editable only in manual
            // mode.
            ManualLanguageRibbonButtonChecked = !DetectedLanguageRibbonButtonChecked;
            LanguageComboBoxEnabled = ManualLanguageRibbonButtonChecked;
            if (DetectedLanguageRibbonButtonChecked)
            {
                var code = _Localisation.ConvertCultureInfoToClosestRENNETORCode(_Localisation.LocalCulture);
                // A culture code that is not among the supported codes falls back to index 0. Any
                // manual choice shown before is overwritten.
                LanguageComboBoxSelected = Math.Max(0, Array.IndexOf(_LanguageCodes, code));
            }
        }

        public void UpdateManualLanguageSetting()
        {
            // Mirror of UpdateSnapshotRibbonSetting for the language pair.
            DetectedLanguageRibbonButtonChecked = !ManualLanguageRibbonButtonChecked;
            UpdateDetectedLanguageSetting();
        }

        /// <summary>
        /// Writes the values to the settings; they are saved unless keepUnsaved is set.
        /// </summary>
        public void UpdatePreferences(bool keepUnsaved)
        {
            _Settings.Formatting = FormatHeadersCheckBoxChecked;
            _Settings.Frames = FrameRegionsCheckBoxChecked;
            _Settings.AutoWidth = AutoWidthCheckBoxChecked;
            _Settings.SplitValue = SplitCheckBoxChecked;
            _Settings.AutomaticParameterUpdate = AutomaticParameterUpdateCheckBoxChecked;
            _Settings.Thumbnail = ThumbnailCheckBoxChecked;
            // Converts the percent back to a fraction: 50 gives 0.5f.
            _Settings.Scaling = ScalingTrackBar / 100f;
            // Converts the index back to a 1-based level: index 3 gives 4.
            _Settings.GeometryDetail = DetailComboBoxSelected + 1;
            _Settings.InsertGraphics = ExportRibbonButtonChecked;
            _Settings.ShowProgress = ShowProgressCheckBoxChecked;
            _Settings.ManualLanguage = ManualLanguageRibbonButtonChecked;
            // The stored language changes only in manual mode; in detected mode the last stored
            // code is kept. The Length check prevents reading past the end of the code array, for
            // example when no codes are supported.
            if (ManualLanguageRibbonButtonChecked && LanguageComboBoxSelected < _LanguageCodes.Length)
            {
                _Settings.Language = _LanguageCodes[LanguageComboBoxSelected];
            }
            _Settings.UseGraphics = UseGraphicsCheckBoxChecked;
            _Settings.ClassKitLicense = ClassKitLicenseCheckBoxChecked;
            // With keepUnsaved set, the settings object holds the new values but Save is not
            // called.
            if (!keepUnsaved)
            {
                _Settings.Save();
            }
        }
    }
}
