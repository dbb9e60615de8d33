/*
 * Connects a preferences view to an OpenPreferences command. The constructor calls Bind, which
 * copies every command value to the view. OnOkButtonClick copies the user-editable checked and
 * selected values back and calls UpdatePreferences(false). Each check-changed handler sends one
 * toggle to the command, lets the command update its dependent state, and copies the resulting
 * enabled and selected values back to the view. The command is passed as ICommand and cast with
 * "as" in every method, so it must really be an OpenPreferences.
 */
namespace Rennetor.LiveLink.Excel.Ribbon
{
    using System;
    using Rennetor.LiveLink.Excel.Core.Interfaces;

    public class PreferencesController : IPreferencesController, IFormController
    {
        private readonly IPreferencesView _View;
        private readonly ICommand _Command;
        public PreferencesController(IPreferencesView view, ICommand command)
        {
            if (view == null) throw new ArgumentNullException("preferencesview");
            if (command == null) throw new ArgumentNullException("command");

            this._View = view;
            this._Command = command;

            // Bind runs in the constructor, so the view is filled before the controller is
            // returned.
            Bind();
        }

        public void Bind()
        {
            // With any other ICommand the cast gives null, and the first member access throws
            // NullReferenceException.
            var command = this._Command as OpenPreferences;

            _View.AutoWidthCheckBoxText = command.AutoWidthCheckBoxText;
            _View.AutoWidthCheckBoxChecked = command.AutoWidthCheckBoxChecked;
            _View.DataFormattingGroupBox = command.DataFormattingGroupBox;
            _View.FormatHeadersCheckBoxChecked = command.FormatHeadersCheckBoxChecked;
            _View.FormatHeadersCheckBoxText = command.FormatHeadersCheckBoxText;
            _View.FrameRegionsCheckBoxChecked = command.FrameRegionsCheckBoxChecked;
            _View.FrameRegionsCheckBoxText = command.FrameRegionsCheckBoxText;
            _View.ParametersGroupBox = command.ParametersGroupBox;
            _View.SplitCheckBoxChecked = command.SplitCheckBoxChecked;
            _View.SplitCheckBoxText = command.SplitCheckBoxText;
            _View.AutomaticParameterUpdateCheckBoxChecked = command.AutomaticParameterUpdateCheckBoxChecked;
            _View.AutomaticParameterUpdateCheckBoxText = command.AutomaticParameterUpdateCheckBoxText;
            _View.DetailComboBox = command.DetailComboBox;
            _View.DetailComboBoxEnabled = command.DetailComboBoxEnabled;
            _View.DetailComboBoxSelected = command.DetailComboBoxSelected;
            _View.ExportRibbonButtonChecked = command.ExportRibbonButtonChecked;
            _View.ExportRibbonButtonText = command.ExportRibbonButtonText;
            _View.GeometryDetailLabel = command.GeometryDetailLabel;
            _View.GraphicsGroupBox = command.GraphicsGroupBox;
            _View.GraphicsScaleLabel = command.GraphicsScaleLabel;
            _View.GraphicsScaleLabelEnabled = command.GraphicsScaleLabelEnabled;
            _View.InsertGraphicsLabel = command.InsertGraphicsLabel;
            _View.SnapshotRibbonButtonChecked = command.SnapshotRibbonButtonChecked;
            _View.SnapshotRibbonButtonText = command.SnapshotRibbonButtonText;
            _View.ThumbnailCheckBoxChecked = command.ThumbnailCheckBoxChecked;
            _View.ThumbnailCheckBoxText = command.ThumbnailCheckBoxText;
            _View.LargeLabel = command.LargeLabel;
            _View.LargeLabelEnabled = command.LargeLabelEnabled;
            _View.SmallLabel = command.SmallLabel;
            _View.SmallLabelEnabled = command.SmallLabelEnabled;
            _View.ScalingTrackBar = command.ScalingTrackBar;
            _View.ScalingTrackBarEnabled = command.ScalingTrackBarEnabled;
            _View.ProgressBarGroupBox = command.ProgressBarGroupBox;
            _View.ShowProgressCheckBoxChecked = command.ShowProgressCheckBoxChecked;
            _View.ShowProgressCheckBoxText = command.ShowProgressCheckBoxText;
            _View.DetectedLanguageRibbonButtonChecked = command.DetectedLanguageRibbonButtonChecked;
            _View.DetectedLanguageRibbonButtonText = command.DetectedLanguageRibbonButtonText;
            _View.LanguageComboBox = command.LanguageComboBox;
            // Enabled from ManualLanguageRibbonButtonChecked, so the language list can be edited
            // only when the manual language option is checked.
            _View.LanguageComboBoxEnabled = command.ManualLanguageRibbonButtonChecked;
            _View.LanguageComboBoxSelected = command.LanguageComboBoxSelected;
            _View.LanguageGroupBox = command.LanguageGroupBox;
            _View.ManualLanguageRibbonButtonChecked = command.ManualLanguageRibbonButtonChecked;
            _View.ManualLanguageRibbonButtonText = command.ManualLanguageRibbonButtonText;
            _View.ClassKitLicenseCheckBoxText = command.ClassKitLicenseCheckBoxText;
            _View.ServerGroupBox = command.ServerGroupBox;
            _View.UseGraphicsCheckBoxText = command.UseGraphicsCheckBoxText;
            _View.UseGraphicsCheckBoxChecked = command.UseGraphicsCheckBoxChecked;
            _View.ClassKitLicenseCheckBoxChecked = command.ClassKitLicenseCheckBoxChecked;
            _View.CancelButtonText = command.CancelButtonText;
            _View.FormIcon = command.FormIcon;
            _View.OkButton = command.OkButton;
            _View.Title = command.Title;
            // Copied last, after every other value is already on the view.
            _View.Initialised = command.Initialised;

        }
        /// <summary>
        /// Only checked and selected values are copied back; texts, labels and enabled flags are
        /// not. SnapshotRibbonButtonChecked reaches the command only through its change handler.
        /// </summary>
        public void OnOkButtonClick()
        {
            var command = this._Command as OpenPreferences;
            command.FormatHeadersCheckBoxChecked = _View.FormatHeadersCheckBoxChecked;
            command.FrameRegionsCheckBoxChecked = _View.FrameRegionsCheckBoxChecked;
            command.AutoWidthCheckBoxChecked = _View.AutoWidthCheckBoxChecked;
            command.SplitCheckBoxChecked = _View.SplitCheckBoxChecked;
            command.AutomaticParameterUpdateCheckBoxChecked = _View.AutomaticParameterUpdateCheckBoxChecked;
            command.ThumbnailCheckBoxChecked = _View.ThumbnailCheckBoxChecked;
            command.ScalingTrackBar = _View.ScalingTrackBar;
            command.DetailComboBoxSelected = _View.DetailComboBoxSelected;
            command.ExportRibbonButtonChecked = _View.ExportRibbonButtonChecked;
            command.ShowProgressCheckBoxChecked = _View.ShowProgressCheckBoxChecked;
            command.ManualLanguageRibbonButtonChecked = _View.ManualLanguageRibbonButtonChecked;
            command.LanguageComboBoxSelected = _View.LanguageComboBoxSelected;
            command.DetectedLanguageRibbonButtonChecked = _View.DetectedLanguageRibbonButtonChecked;
            command.UseGraphicsCheckBoxChecked = _View.UseGraphicsCheckBoxChecked;
            command.ClassKitLicenseCheckBoxChecked = _View.ClassKitLicenseCheckBoxChecked;
            command.UpdatePreferences(false);
        }
        /// <summary>
        /// The toggle is written first and the update runs next, so the selection and enabled
        /// values read back reflect the new choice rather than the old one.
        /// </summary>
        public void OnDetectedLanguageCheckBoxCheckChanged()
        {
            var command = this._Command as OpenPreferences;
            command.DetectedLanguageRibbonButtonChecked = _View.DetectedLanguageRibbonButtonChecked;
            command.UpdateDetectedLanguageSetting();
            _View.LanguageComboBoxSelected = command.LanguageComboBoxSelected;
            _View.LanguageComboBoxEnabled = command.LanguageComboBoxEnabled;
        }

        /// <summary>
        /// Same order as the detected-language handler: write the toggle, update, then read the
        /// results back.
        /// </summary>
        public void OnManualLanguageCheckBoxCheckChanged()
        {
            var command = this._Command as OpenPreferences;
            command.ManualLanguageRibbonButtonChecked = _View.ManualLanguageRibbonButtonChecked;
            command.UpdateManualLanguageSetting();
            _View.LanguageComboBoxSelected = command.LanguageComboBoxSelected;
            _View.LanguageComboBoxEnabled = command.LanguageComboBoxEnabled;
        }

        /// <summary>
        /// The export toggle controls whether the scaling track bar and its three labels are
        /// enabled, so all four are refreshed after the update.
        /// </summary>
        public void OnExportRibbonButtonCheckChanged()
        {
            var command = this._Command as OpenPreferences;
            command.ExportRibbonButtonChecked = _View.ExportRibbonButtonChecked;
            command.UpdateExportRibbonSetting();
            _View.ScalingTrackBarEnabled = command.ScalingTrackBarEnabled;
            _View.GraphicsScaleLabelEnabled = command.GraphicsScaleLabelEnabled;
            _View.SmallLabelEnabled = command.SmallLabelEnabled;
            _View.LargeLabelEnabled = command.LargeLabelEnabled;
        }

        /// <summary>
        /// Refreshes the same four scaling controls as the export handler, after the snapshot
        /// update.
        /// </summary>
        public void OnSnapshotRibbonButtonCheckChanged()
        {
            var command = this._Command as OpenPreferences;
            command.SnapshotRibbonButtonChecked = _View.SnapshotRibbonButtonChecked;
            command.UpdateSnapshotRibbonSetting();
            _View.ScalingTrackBarEnabled = command.ScalingTrackBarEnabled;
            _View.GraphicsScaleLabelEnabled = command.GraphicsScaleLabelEnabled;
            _View.SmallLabelEnabled = command.SmallLabelEnabled;
            _View.LargeLabelEnabled = command.LargeLabelEnabled;
        }
    }
}
