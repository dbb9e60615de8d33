/*
 * Splits a preferences dialog into two parts: a controller that receives checkbox and button
 * events, and a view that exposes the dialog's captions, checked flags, enabled flags and combo
 * lists as properties. The controller's handlers take no arguments. To learn what changed, an
 * implementation must get the current state from somewhere else, such as the view's properties.
 * Captions and states are separate properties, so a controller can replace the text of a control
 * and change its state independently of each other.
 */
using Rennetor.LiveLink.Excel.Core;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    /// <summary>
    /// Five parameterless handlers: two language options, two ribbon-button options and OK. None of
    /// them receives the new checked value, so each must read it back after the change.
    /// </summary>
    internal interface IPreferencesController : IFormController
    {
        void OnDetectedLanguageCheckBoxCheckChanged();

        void OnExportRibbonButtonCheckChanged();

        void OnManualLanguageCheckBoxCheckChanged();

        void OnOkButtonClick();

        void OnSnapshotRibbonButtonCheckChanged();
    }

    public interface IPreferencesView
    {
        string Title { get; set; }
        string GraphicsGroupBox { get; set; }
        string ParametersGroupBox { get; set; }
        string DataFormattingGroupBox { get; set; }
        string ServerGroupBox { get; set; }
        string ProgressBarGroupBox { get; set; }
        string LanguageGroupBox { get; set; }

        /// <summary>
        /// Each checkbox is a caption string paired with a Checked bool, so relabelling a box never
        /// touches its state.
        /// </summary>
        string FormatHeadersCheckBoxText { get; set; }
        bool FormatHeadersCheckBoxChecked { get; set; }
        string FrameRegionsCheckBoxText { get; set; }
        bool FrameRegionsCheckBoxChecked { get; set; }
        string AutoWidthCheckBoxText { get; set; }
        bool AutoWidthCheckBoxChecked { get; set; }
        string SplitCheckBoxText { get; set; }
        bool SplitCheckBoxChecked { get; set; }
        bool AutomaticParameterUpdateCheckBoxChecked { get; set; }
        string AutomaticParameterUpdateCheckBoxText { get; set; }
        string ThumbnailCheckBoxText { get; set; }
        bool ThumbnailCheckBoxChecked { get; set; }
        string GeometryDetailLabel { get; set; }
        string[] DetailComboBox { get; set; }
        /// <summary>
        /// A position in the DetailComboBox array. It means something only while that array is set
        /// and the index lies within its bounds.
        /// </summary>
        int DetailComboBoxSelected { get; set; }
        /// <summary>
        /// Enabled flags such as this one let the controller grey out the geometry detail, the
        /// scale labels and the slider without clearing their values.
        /// </summary>
        bool DetailComboBoxEnabled { get; set; }
        string GraphicsScaleLabel { get; set; }
        bool GraphicsScaleLabelEnabled { get; set; }
        string SmallLabel { get; set; }
        bool SmallLabelEnabled { get; set; }
        string LargeLabel { get; set; }
        bool LargeLabelEnabled { get; set; }
        string InsertGraphicsLabel { get; set; }

        string ExportRibbonButtonText { get; set; }
        bool ExportRibbonButtonChecked { get; set; }
        string SnapshotRibbonButtonText { get; set; }
        bool SnapshotRibbonButtonChecked { get; set; }
        string DetectedLanguageRibbonButtonText { get; set; }
        bool DetectedLanguageRibbonButtonChecked { get; set; }
        string ManualLanguageRibbonButtonText { get; set; }
        bool ManualLanguageRibbonButtonChecked { get; set; }
        string[] LanguageComboBox { get; set; }
        /// <summary>
        /// A position in LanguageComboBox, valid only within that array's bounds.
        /// LanguageComboBoxEnabled can switch the list off while keeping the chosen position.
        /// </summary>
        int LanguageComboBoxSelected { get; set; }
        bool LanguageComboBoxEnabled { get; set; }
        string ShowProgressCheckBoxText { get; set; }
        bool ShowProgressCheckBoxChecked { get; set; }
        string UseGraphicsCheckBoxText { get; set; }
        bool UseGraphicsCheckBoxChecked { get; set; }
        string ClassKitLicenseCheckBoxText { get; set; }
        bool ClassKitLicenseCheckBoxChecked { get; set; }
        string OkButton { get; set; }
        string CancelButtonText { get; set; }

        System.Drawing.Icon FormIcon { get; set; }

        /// <summary>
        /// The slider position is a plain int. This contract sets no range on it, so any limits
        /// come from the view that implements it.
        /// </summary>
        int ScalingTrackBar { get; set; }
        bool ScalingTrackBarEnabled { get; set; }
        bool Initialised { get; set; }

    }
}
