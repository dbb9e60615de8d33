/*
 * Builds the preferences dialog in code. Each group box gets a top-down flow of its controls, the
 * boxes and buttons are stacked in one outer flow panel, and a PreferencesController is created
 * with this view and the command. Every view property reads or writes a control directly, so the
 * form holds no state of its own except Initialised. The four radio buttons forward CheckedChanged
 * to the controller only when Initialised is true, so changes made while it is false never reach
 * the controller. The setters for the language index and the track bar guard their ranges; the
 * detail index setter does not.
 */
using System.Drawing;
using System.Windows.Forms;
using Rennetor.LiveLink.Excel.Core.Interfaces;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    /// <summary>
    /// The preferences dialog: data formatting, parameters, graphics, progress, language and server
    /// options in group boxes; OK hands them to the controller.
    /// </summary>
    public class PreferencesForm : HelpBaseForm, IPreferencesView
    {
        /// <summary>
        /// Group boxes in on-screen order; each gets its controls from Fill in the constructor.
        /// </summary>
        private readonly GroupBox _Formatting = new GroupBox();
        private readonly GroupBox _Parameters = new GroupBox();
        private readonly GroupBox _Graphics = new GroupBox();
        private readonly GroupBox _Progress = new GroupBox();
        private readonly GroupBox _Language = new GroupBox();
        private readonly GroupBox _Server = new GroupBox();
        private readonly CheckBox _FormatHeaders = new CheckBox { AutoSize = true, Name = "formatheaders" };
        private readonly CheckBox _FrameRegions = new CheckBox { AutoSize = true, Name = "frameregions" };
        private readonly CheckBox _AutoWidth = new CheckBox { AutoSize = true, Name = "autowidth" };
        private readonly CheckBox _Split = new CheckBox { AutoSize = true, Name = "split" };
        private readonly CheckBox _AutomaticUpdate = new CheckBox { AutoSize = true, Name = "automaticupdate" };
        private readonly CheckBox _Thumbnail = new CheckBox { AutoSize = true, Name = "thumbnail" };
        private readonly Label _DetailLabel = new Label { AutoSize = true };
        /// <summary>
        /// DropDownList allows only picking an existing entry, never typing, so SelectedIndex
        /// always names a list item or is −1.
        /// </summary>
        private readonly ComboBox _Detail = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Name = "detail" };
        private readonly Label _InsertLabel = new Label { AutoSize = true };
        /// <summary>
        /// Export and Snapshot share the Graphics flow panel, so WinForms unchecks one when the
        /// other is checked, and both raise CheckedChanged.
        /// </summary>
        private readonly RadioButton _Export = new RadioButton { AutoSize = true, Name = "export" };
        private readonly RadioButton _Snapshot = new RadioButton { AutoSize = true, Name = "snapshot" };
        private readonly Label _ScaleLabel = new Label { AutoSize = true };
        private readonly Label _Small = new Label { AutoSize = true };
        /// <summary>
        /// The track bar runs from 10 to 100 with a tick every 10; ScalingTrackBar clamps into this
        /// range.
        /// </summary>
        private readonly TrackBar _Scaling = new TrackBar { Minimum = 10, Maximum = 100, TickFrequency = 10, Name = "scaling" };
        private readonly Label _Large = new Label { AutoSize = true };
        private readonly CheckBox _ShowProgress = new CheckBox { AutoSize = true, Name = "showprogress" };
        /// <summary>
        /// Detected and Manual share the Language flow panel and so act as one radio group.
        /// </summary>
        private readonly RadioButton _Detected = new RadioButton { AutoSize = true, Name = "detected" };
        private readonly RadioButton _Manual = new RadioButton { AutoSize = true, Name = "manual" };
        private readonly ComboBox _LanguageList = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Name = "language" };
        private readonly CheckBox _UseGraphics = new CheckBox { AutoSize = true, Name = "usegraphics" };
        private readonly CheckBox _ClassKit = new CheckBox { AutoSize = true, Name = "classkit" };
        /// <summary>
        /// A DialogResult on a button makes a click close the modal dialog with that result; the OK
        /// click handler wired below runs before the dialog closes.
        /// </summary>
        private readonly Button _Ok = new Button { AutoSize = true, DialogResult = DialogResult.OK, Name = "ok" };
        private readonly Button _Cancel = new Button { AutoSize = true, DialogResult = DialogResult.Cancel, Name = "cancel" };

        /// <summary>
        /// The string passed to the base class is this dialog's help topic marker.
        /// </summary>
        public PreferencesForm(ICommand command) : base("llexcelribbon_preferences")
        {
            Fill(_Formatting, _FormatHeaders, _FrameRegions, _AutoWidth);
            Fill(_Parameters, _Split, _AutomaticUpdate);
            Fill(_Graphics, _Thumbnail, _DetailLabel, _Detail, _InsertLabel, _Export, _Snapshot, _ScaleLabel, _Small, _Scaling, _Large);
            Fill(_Progress, _ShowProgress);
            Fill(_Language, _Detected, _Manual, _LanguageList);
            Fill(_Server, _UseGraphics, _ClassKit);
            // AutoSize on this panel, and on the form, lets the window grow to fit the stacked
            // group boxes.
            var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, AutoSize = true };
            panel.Controls.AddRange(new Control[] { _Formatting, _Parameters, _Graphics, _Progress, _Language, _Server, _Ok, _Cancel });
            Controls.Add(panel);
            AutoSize = true;
            // Enter triggers OK and Escape triggers Cancel.
            AcceptButton = _Ok;
            CancelButton = _Cancel;

            // The controller is created after every control exists, because it works through this
            // view.
            var controller = new PreferencesController(this, command);
            _Ok.Click += (s, e) => controller.OnOkButtonClick();
            // CheckedChanged also fires when a property setter changes Checked in code, so these
            // handlers call the controller only when Initialised is true; the OK handler has no
            // such guard.
            _Export.CheckedChanged += (s, e) => { if (Initialised) controller.OnExportRibbonButtonCheckChanged(); };
            _Snapshot.CheckedChanged += (s, e) => { if (Initialised) controller.OnSnapshotRibbonButtonCheckChanged(); };
            _Detected.CheckedChanged += (s, e) => { if (Initialised) controller.OnDetectedLanguageCheckBoxCheckChanged(); };
            _Manual.CheckedChanged += (s, e) => { if (Initialised) controller.OnManualLanguageCheckBoxCheckChanged(); };
        }

        /// <summary>
        /// Wraps the controls in a top-down flow panel docked to fill the box; the order given is
        /// their order on screen.
        /// </summary>
        private static void Fill(GroupBox box, params Control[] controls)
        {
            var flow = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoSize = true, FlowDirection = FlowDirection.TopDown };
            flow.Controls.AddRange(controls);
            box.Controls.Add(flow);
            box.AutoSize = true;
        }

        /// <summary>
        /// Each view property passes through to its control, and writing a Checked property raises
        /// that control's CheckedChanged just as a click would.
        /// </summary>
        public string Title { get { return Text; } set { Text = value; } }
        public Icon FormIcon { get { return Icon; } set { Icon = value; } }
        public string GraphicsGroupBox { get { return _Graphics.Text; } set { _Graphics.Text = value; } }
        public string ParametersGroupBox { get { return _Parameters.Text; } set { _Parameters.Text = value; } }
        public string DataFormattingGroupBox { get { return _Formatting.Text; } set { _Formatting.Text = value; } }
        public string ServerGroupBox { get { return _Server.Text; } set { _Server.Text = value; } }
        public string ProgressBarGroupBox { get { return _Progress.Text; } set { _Progress.Text = value; } }
        public string LanguageGroupBox { get { return _Language.Text; } set { _Language.Text = value; } }
        public string FormatHeadersCheckBoxText { get { return _FormatHeaders.Text; } set { _FormatHeaders.Text = value; } }
        public bool FormatHeadersCheckBoxChecked { get { return _FormatHeaders.Checked; } set { _FormatHeaders.Checked = value; } }
        public string FrameRegionsCheckBoxText { get { return _FrameRegions.Text; } set { _FrameRegions.Text = value; } }
        public bool FrameRegionsCheckBoxChecked { get { return _FrameRegions.Checked; } set { _FrameRegions.Checked = value; } }
        public string AutoWidthCheckBoxText { get { return _AutoWidth.Text; } set { _AutoWidth.Text = value; } }
        public bool AutoWidthCheckBoxChecked { get { return _AutoWidth.Checked; } set { _AutoWidth.Checked = value; } }
        public string SplitCheckBoxText { get { return _Split.Text; } set { _Split.Text = value; } }
        public bool SplitCheckBoxChecked { get { return _Split.Checked; } set { _Split.Checked = value; } }
        public string AutomaticParameterUpdateCheckBoxText { get { return _AutomaticUpdate.Text; } set { _AutomaticUpdate.Text = value; } }
        public bool AutomaticParameterUpdateCheckBoxChecked { get { return _AutomaticUpdate.Checked; } set { _AutomaticUpdate.Checked = value; } }
        public string ThumbnailCheckBoxText { get { return _Thumbnail.Text; } set { _Thumbnail.Text = value; } }
        public bool ThumbnailCheckBoxChecked { get { return _Thumbnail.Checked; } set { _Thumbnail.Checked = value; } }
        public string GeometryDetailLabel { get { return _DetailLabel.Text; } set { _DetailLabel.Text = value; } }
        /// <summary>
        /// Reading returns a copy of the items as strings. Writing replaces them, which clears any
        /// selection, so the selected index must be set after the items.
        /// </summary>
        public string[] DetailComboBox { get { return Items(_Detail); } set { SetItems(_Detail, value); } }
        /// <summary>
        /// Passes the index straight to the combo box, so a value at or past the item count throws;
        /// DetailComboBox must be filled first.
        /// </summary>
        public int DetailComboBoxSelected { get { return _Detail.SelectedIndex; } set { _Detail.SelectedIndex = value; } }
        public bool DetailComboBoxEnabled { get { return _Detail.Enabled; } set { _Detail.Enabled = value; } }
        public string GraphicsScaleLabel { get { return _ScaleLabel.Text; } set { _ScaleLabel.Text = value; } }
        public bool GraphicsScaleLabelEnabled { get { return _ScaleLabel.Enabled; } set { _ScaleLabel.Enabled = value; } }
        public string SmallLabel { get { return _Small.Text; } set { _Small.Text = value; } }
        public bool SmallLabelEnabled { get { return _Small.Enabled; } set { _Small.Enabled = value; } }
        public string LargeLabel { get { return _Large.Text; } set { _Large.Text = value; } }
        public bool LargeLabelEnabled { get { return _Large.Enabled; } set { _Large.Enabled = value; } }
        public string InsertGraphicsLabel { get { return _InsertLabel.Text; } set { _InsertLabel.Text = value; } }
        public string ExportRibbonButtonText { get { return _Export.Text; } set { _Export.Text = value; } }
        public bool ExportRibbonButtonChecked { get { return _Export.Checked; } set { _Export.Checked = value; } }
        public string SnapshotRibbonButtonText { get { return _Snapshot.Text; } set { _Snapshot.Text = value; } }
        public bool SnapshotRibbonButtonChecked { get { return _Snapshot.Checked; } set { _Snapshot.Checked = value; } }
        public string DetectedLanguageRibbonButtonText { get { return _Detected.Text; } set { _Detected.Text = value; } }
        public bool DetectedLanguageRibbonButtonChecked { get { return _Detected.Checked; } set { _Detected.Checked = value; } }
        public string ManualLanguageRibbonButtonText { get { return _Manual.Text; } set { _Manual.Text = value; } }
        public bool ManualLanguageRibbonButtonChecked { get { return _Manual.Checked; } set { _Manual.Checked = value; } }
        public string[] LanguageComboBox { get { return Items(_LanguageList); } set { SetItems(_LanguageList, value); } }
        public int LanguageComboBoxSelected
        {
            get { return _LanguageList.SelectedIndex; }
            // An index at or past the item count becomes −1, meaning no selection: with 3
            // languages, 5 gives −1, and with none, 0 also gives −1.
            set { _LanguageList.SelectedIndex = value < _LanguageList.Items.Count ? value : -1; }
        }
        public bool LanguageComboBoxEnabled { get { return _LanguageList.Enabled; } set { _LanguageList.Enabled = value; } }
        public string ShowProgressCheckBoxText { get { return _ShowProgress.Text; } set { _ShowProgress.Text = value; } }
        public bool ShowProgressCheckBoxChecked { get { return _ShowProgress.Checked; } set { _ShowProgress.Checked = value; } }
        public string UseGraphicsCheckBoxText { get { return _UseGraphics.Text; } set { _UseGraphics.Text = value; } }
        public bool UseGraphicsCheckBoxChecked { get { return _UseGraphics.Checked; } set { _UseGraphics.Checked = value; } }
        public string ClassKitLicenseCheckBoxText { get { return _ClassKit.Text; } set { _ClassKit.Text = value; } }
        public bool ClassKitLicenseCheckBoxChecked { get { return _ClassKit.Checked; } set { _ClassKit.Checked = value; } }
        public string OkButton { get { return _Ok.Text; } set { _Ok.Text = value; } }
        public string CancelButtonText { get { return _Cancel.Text; } set { _Cancel.Text = value; } }
        public int ScalingTrackBar
        {
            get { return _Scaling.Value; }
            // Clamps into the bar's 10–100 range because TrackBar throws on a value outside it:
            // 150 becomes 100 and 5 becomes 10.
            set { _Scaling.Value = System.Math.Max(_Scaling.Minimum, System.Math.Min(_Scaling.Maximum, value)); }
        }
        public bool ScalingTrackBarEnabled { get { return _Scaling.Enabled; } set { _Scaling.Enabled = value; } }
        /// <summary>
        /// A plain flag with no control behind it; it is false until something sets it and is read
        /// only by the radio button handlers.
        /// </summary>
        public bool Initialised { get; set; }

        /// <summary>
        /// Copies the items into a string array, which relies on every item being a string; this
        /// holds while items come only from SetItems.
        /// </summary>
        private static string[] Items(ComboBox box)
        {
            var items = new string[box.Items.Count];
            box.Items.CopyTo(items, 0);
            return items;
        }

        /// <summary>
        /// Clear then AddRange replaces the whole list; Clear also resets SelectedIndex to −1.
        /// </summary>
        private static void SetItems(ComboBox box, string[] items)
        {
            box.Items.Clear();
            box.Items.AddRange(items);
        }
    }
}
