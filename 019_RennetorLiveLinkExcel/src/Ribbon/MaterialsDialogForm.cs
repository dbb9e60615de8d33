/*
 * Builds the material settings dialog entirely in code. Each group box or tab gets one top-down
 * FlowLayoutPanel from Fill, and paired controls sit side by side in a Row. The constructor then
 * creates a MaterialDialogController with this form and the command, and forwards every control
 * event to one parameterless controller handler; grid row entry is the exception and passes the
 * row index. The public properties are thin pass-throughs that let the controller, through
 * IMaterialsDialogView, read and set text, enabled state, images, lists and selections. The
 * settings grid keeps its source array in _Settings, so row i always shows element i.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Rennetor.LiveLink.Excel.Core.Interfaces;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    /// <summary>
    /// The material settings dialog: general instructions, a tab for the material names and
    /// properties (ranges, the grid of property names, the tree of valid properties, unit, Assign)
    /// and a tab for field dependent data (field variable cell, model input, unit); OK and Cancel.
    /// </summary>
    public class MaterialsDialogForm : HelpBaseForm, IMaterialsDialogView
    {
        private readonly GroupBox _GlobalInstructions = new GroupBox { AutoSize = true };
        /// <summary>
        /// The Image properties below set a picture on these ImageLabel labels independently of
        /// their text.
        /// </summary>
        private readonly Label _GlobalMaterialProperties = ImageLabel();
        private readonly Label _GlobalFieldDependentData = ImageLabel();
        private readonly TabControl _Tabs = new TabControl { Width = 560, Height = 520 };
        private readonly TabPage _PropertiesTab = new TabPage();
        private readonly TabPage _FieldTab = new TabPage();
        private readonly GroupBox _PropertyInstructions = new GroupBox { AutoSize = true };
        private readonly Label _NameSelection = ImageLabel();
        private readonly Label _PropertySelection = ImageLabel();
        private readonly GroupBox _DataRange = new GroupBox { AutoSize = true };
        private readonly Label _NamesRangeLabel = new Label { AutoSize = true };
        private readonly TextBox _NamesRange = new TextBox { Width = 200, Name = "names" };
        private readonly Button _NamesButton = new Button { Text = "...", Width = 30, Name = "namesbutton" };
        private readonly Label _PropertiesRangeLabel = new Label { AutoSize = true };
        private readonly TextBox _PropertiesRange = new TextBox { Width = 200, Name = "properties" };
        private readonly Button _PropertiesButton = new Button { Text = "...", Width = 30, Name = "propertiesbutton" };
        private readonly GroupBox _MaterialProperty = new GroupBox { AutoSize = true };
        private readonly Label _Names = new Label { AutoSize = true };
        /// <summary>
        /// Read-only, single full-row selection and no blank new row, so every row is one settings
        /// entry and a row index is also an index into _Settings.
        /// </summary>
        private readonly DataGridView _Grid = new DataGridView
        {
            Width = 500, Height = 110, Name = "settings", ReadOnly = true, AllowUserToAddRows = false, MultiSelect = false,
            SelectionMode = DataGridViewSelectionMode.FullRowSelect, RowHeadersVisible = false
        };
        private readonly Label _ValidProperties = new Label { AutoSize = true };
        /// <summary>
        /// HideSelection is off, so the chosen property stays highlighted while focus is on the
        /// unit box or the Assign button.
        /// </summary>
        private readonly TreeView _Tree = new TreeView { Width = 300, Height = 120, HideSelection = false, Name = "tree" };
        private readonly Label _UnitLabel = new Label { AutoSize = true };
        private readonly TextBox _Unit = new TextBox { Width = 150, Name = "unit" };
        private readonly Button _Assign = new Button { AutoSize = true, Name = "assign" };
        private readonly Label _AssignValid = ImageLabel();
        private readonly CheckBox _NewFeatures = new CheckBox { AutoSize = true, Name = "fielddata" };
        private readonly GroupBox _FieldVariable = new GroupBox { AutoSize = true };
        private readonly Label _FieldRangeLabel = new Label { AutoSize = true };
        private readonly TextBox _FieldRange = new TextBox { Width = 200, Name = "field" };
        private readonly Button _FieldButton = new Button { Text = "...", Width = 30, Name = "fieldbutton" };
        private readonly Label _ModelInputLabel = new Label { AutoSize = true };
        /// <summary>
        /// DropDownList allows only picking listed items, so SelectedIndex is either -1 or a valid
        /// index into ModelInputComboBox.
        /// </summary>
        private readonly ComboBox _ModelInput = new ComboBox { Width = 250, DropDownStyle = ComboBoxStyle.DropDownList, Name = "modelinput" };
        private readonly Label _InputUnitLabel = new Label { AutoSize = true };
        private readonly TextBox _InputUnit = new TextBox { Width = 150, Name = "inputunit" };
        private readonly Label _ModelInputUnit = new Label { AutoSize = true };
        private readonly GroupBox _FieldInstructions = new GroupBox { AutoSize = true };
        private readonly Label _CellSelection = ImageLabel();
        private readonly Label _ModelInputSelection = ImageLabel();
        /// <summary>
        /// OK sets no DialogResult, so clicking it does not close the form by itself; closing is
        /// left to its click handler.
        /// </summary>
        private readonly Button _Ok = new Button { AutoSize = true, Name = "ok" };
        /// <summary>
        /// Cancel carries DialogResult.Cancel and is also made the form's CancelButton, so both a
        /// click and Esc close the dialog with Cancel.
        /// </summary>
        private readonly Button _Cancel = new Button { AutoSize = true, DialogResult = DialogResult.Cancel, Name = "cancel" };
        /// <summary>
        /// Starts as an empty array so the grid property never returns null before settings are
        /// first assigned.
        /// </summary>
        private MaterialPropertySettings[] _Settings = new MaterialPropertySettings[0];

        public MaterialsDialogForm(ICommand command) : base("llexcelribbon_material_settings")
        {
            // Columns get names but empty headers. Their order must match the Rows.Add call in the
            // settings setter, and header text can be set through
            // MaterialPropertySettingsDataGridColumns.
            _Grid.Columns.Add("name", string.Empty);
            _Grid.Columns.Add("range", string.Empty);
            _Grid.Columns.Add("property", string.Empty);
            _Grid.Columns.Add("unit", string.Empty);
            // Each container gets exactly one top-down panel; the two tabs are filled last from
            // the group boxes built above.
            Fill(_GlobalInstructions, _GlobalMaterialProperties, _GlobalFieldDependentData);
            Fill(_PropertyInstructions, _NameSelection, _PropertySelection);
            Fill(_DataRange, _NamesRangeLabel, Row(_NamesRange, _NamesButton), _PropertiesRangeLabel, Row(_PropertiesRange, _PropertiesButton));
            Fill(_MaterialProperty, _Names, _Grid, _ValidProperties, _Tree, _UnitLabel, Row(_Unit, _Assign), _AssignValid);
            Fill(_PropertiesTab, _PropertyInstructions, _DataRange, _MaterialProperty);
            Fill(_FieldVariable, _FieldRangeLabel, Row(_FieldRange, _FieldButton), _ModelInputLabel, _ModelInput, _InputUnitLabel, Row(_InputUnit, _ModelInputUnit));
            Fill(_FieldInstructions, _CellSelection, _ModelInputSelection);
            Fill(_FieldTab, _NewFeatures, _FieldVariable, _FieldInstructions);
            _Tabs.TabPages.AddRange(new[] { _PropertiesTab, _FieldTab });
            // The outer panel stacks the global instructions, the tabs and the OK/Cancel row, and
            // AutoSize lets the form grow to fit it.
            var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, AutoSize = true };
            panel.Controls.AddRange(new Control[] { _GlobalInstructions, _Tabs, Row(_Ok, _Cancel) });
            Controls.Add(panel);
            AutoSize = true;
            CancelButton = _Cancel;

            // The controller is created only after all controls exist, and events are attached
            // after it. Anything it sets while being constructed therefore raises no handler calls
            // back into it.
            var controller = new MaterialDialogController(this, command);
            _NamesButton.Click += (s, e) => controller.OnNamesRangeButtonClick();
            _NamesRange.TextChanged += (s, e) => controller.OnNamesRangeTextChanged();
            _PropertiesButton.Click += (s, e) => controller.OnPropRangeButtonClick();
            _PropertiesRange.TextChanged += (s, e) => controller.OnPropertiesRangeTextChanged();
            // The event's RowIndex is passed because the grid's current row may not yet point at
            // the entered row when RowEnter fires.
            _Grid.RowEnter += (s, e) => controller.OnPropsDataGridViewRowEnter(e.RowIndex);
            _Tree.AfterSelect += (s, e) => controller.OnTreeAfterSelect();
            _Unit.TextChanged += (s, e) => controller.OnUnitTextBoxTextChanged();
            _Assign.Click += (s, e) => controller.OnAssignButtonClick();
            _NewFeatures.CheckedChanged += (s, e) => controller.OnNewFeaturesCheckBoxCheckChanged();
            _FieldButton.Click += (s, e) => controller.OnFieldRangeButtonClick();
            _FieldRange.TextChanged += (s, e) => controller.OnFieldVariableNameRangeTextChanged();
            _ModelInput.SelectedIndexChanged += (s, e) => controller.OnModelInputComboBoxSelectedIndexChanged();
            // Validating fires when focus leaves the unit box, not on each keystroke. The event
            // args are not passed on, so the controller cannot cancel the focus change.
            _InputUnit.Validating += (s, e) => controller.OnInputUnitTextBoxValidating();
            _Ok.Click += (s, e) => controller.OnOkClick();
        }

        /// <summary>
        /// Creates an auto-sized label whose 20-pixel left padding keeps the text clear of an image
        /// aligned middle-left.
        /// </summary>
        private static Label ImageLabel()
        {
            return new Label { AutoSize = true, ImageAlign = ContentAlignment.MiddleLeft, Padding = new Padding(20, 2, 0, 2) };
        }

        /// <summary>
        /// Wraps the given controls in an auto-sized left-to-right panel, used to place a text box
        /// next to its button or two buttons side by side.
        /// </summary>
        private static FlowLayoutPanel Row(params Control[] controls)
        {
            var row = new FlowLayoutPanel { AutoSize = true, FlowDirection = FlowDirection.LeftToRight };
            row.Controls.AddRange(controls);
            return row;
        }

        /// <summary>
        /// Adds one docked, auto-sized top-down panel holding the controls to the given container;
        /// called once per container in the constructor.
        /// </summary>
        private static void Fill(Control box, params Control[] controls)
        {
            var flow = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoSize = true, FlowDirection = FlowDirection.TopDown };
            flow.Controls.AddRange(controls);
            box.Controls.Add(flow);
        }

        public string Title { get { return Text; } set { Text = value; } }
        public Icon FormIcon { get { return Icon; } set { Icon = value; } }
        public string OkButtonText { get { return _Ok.Text; } set { _Ok.Text = value; } }
        public string CancelButtonText { get { return _Cancel.Text; } set { _Cancel.Text = value; } }
        public string PropertyInstructionsGroupBoxText { get { return _PropertyInstructions.Text; } set { _PropertyInstructions.Text = value; } }
        public string FieldDependentDataTab { get { return _FieldTab.Text; } set { _FieldTab.Text = value; } }
        public string FieldVariableSettingsGroupBoxText { get { return _FieldVariable.Text; } set { _FieldVariable.Text = value; } }
        public bool FieldVariableSettingsGroupBoxEnabled { get { return _FieldVariable.Enabled; } set { _FieldVariable.Enabled = value; } }
        public string FieldVariableNameRangeLabel { get { return _FieldRangeLabel.Text; } set { _FieldRangeLabel.Text = value; } }
        public bool FieldVariableNameRangeLabelEnabled { get { return _FieldRangeLabel.Enabled; } set { _FieldRangeLabel.Enabled = value; } }
        /// <summary>
        /// Setting text that differs from the current text raises TextChanged and so calls the
        /// controller's field range handler, even when the controller itself made the change; the
        /// other range boxes behave the same way.
        /// </summary>
        public string FieldVariableNameRangeTextBox { get { return _FieldRange.Text; } set { _FieldRange.Text = value; } }
        public bool FieldVariableNameRangeTextBoxEnabled { get { return _FieldRange.Enabled; } set { _FieldRange.Enabled = value; } }
        public string AssignedModelInputLabel { get { return _ModelInputLabel.Text; } set { _ModelInputLabel.Text = value; } }
        public bool AssignedModelInputLabelEnabled { get { return _ModelInputLabel.Enabled; } set { _ModelInputLabel.Enabled = value; } }
        public string UnitLabel { get { return _InputUnitLabel.Text; } set { _InputUnitLabel.Text = value; } }
        public bool UnitLabelEnabled { get { return _InputUnitLabel.Enabled; } set { _InputUnitLabel.Enabled = value; } }
        public string NewFeaturesCheckBoxText { get { return _NewFeatures.Text; } set { _NewFeatures.Text = value; } }
        /// <summary>
        /// Setting Checked to a different value raises CheckedChanged, which calls back into the
        /// controller.
        /// </summary>
        public bool NewFeaturesCheckBox { get { return _NewFeatures.Checked; } set { _NewFeatures.Checked = value; } }
        public string FieldInstructionsGroupBoxText { get { return _FieldInstructions.Text; } set { _FieldInstructions.Text = value; } }
        public bool CellSelectionLabelEnabled { get { return _CellSelection.Enabled; } set { _CellSelection.Enabled = value; } }
        public string CellSelectionLabel { get { return _CellSelection.Text; } set { _CellSelection.Text = value; } }
        public Image CellSelectionLabelImage { get { return _CellSelection.Image; } set { _CellSelection.Image = value; } }
        public bool AssignModelInputSelectionLabelEnabled { get { return _ModelInputSelection.Enabled; } set { _ModelInputSelection.Enabled = value; } }
        public string AssignModelInputSelectionLabel { get { return _ModelInputSelection.Text; } set { _ModelInputSelection.Text = value; } }
        public Image AssignModelInputSelectionLabelImage { get { return _ModelInputSelection.Image; } set { _ModelInputSelection.Image = value; } }
        public string UnitInputTextBox { get { return _InputUnit.Text; } set { _InputUnit.Text = value; } }
        /// <summary>
        /// The setter replaces all items, which drops the current selection. The getter casts every
        /// item to string, which holds as long as items only come from this setter.
        /// </summary>
        public string[] ModelInputComboBox
        {
            get { return _ModelInput.Items.Cast<string>().ToArray(); }
            set
            {
                _ModelInput.Items.Clear();
                _ModelInput.Items.AddRange(value);
            }
        }
        /// <summary>
        /// SelectedIndex accepts -1 to clear the choice; any other value outside the item range
        /// makes the combo box throw. A change raises SelectedIndexChanged and calls the
        /// controller.
        /// </summary>
        public int ModelInputComboBoxSelected { get { return _ModelInput.SelectedIndex; } set { _ModelInput.SelectedIndex = value; } }
        public string ModelInputUnitLabel { get { return _ModelInputUnit.Text; } set { _ModelInputUnit.Text = value; } }
        public bool ModelInputUnitLabelEnabled { get { return _ModelInputUnit.Enabled; } set { _ModelInputUnit.Enabled = value; } }
        public string AssignButtonText { get { return _Assign.Text; } set { _Assign.Text = value; } }
        public string MaterialPropertiesTab { get { return _PropertiesTab.Text; } set { _PropertiesTab.Text = value; } }
        public string DataRangeGroupBoxText { get { return _DataRange.Text; } set { _DataRange.Text = value; } }
        public string MaterialNamesRangeLabel { get { return _NamesRangeLabel.Text; } set { _NamesRangeLabel.Text = value; } }
        public string MaterialNamesRangeTextBox { get { return _NamesRange.Text; } set { _NamesRange.Text = value; } }
        public string PropertyNamesLabel { get { return _PropertiesRangeLabel.Text; } set { _PropertiesRangeLabel.Text = value; } }
        public string PropertyNamesRangeTextBox { get { return _PropertiesRange.Text; } set { _PropertiesRange.Text = value; } }
        public string MaterialPropertyGroupBoxText { get { return _MaterialProperty.Text; } set { _MaterialProperty.Text = value; } }
        public string UnitTextBox { get { return _Unit.Text; } set { _Unit.Text = value; } }
        public bool UnitTextBoxEnabled { get { return _Unit.Enabled; } set { _Unit.Enabled = value; } }
        public string ValidPropertiesLabel { get { return _ValidProperties.Text; } set { _ValidProperties.Text = value; } }
        public string MaterialPropertiesUnitLabel { get { return _UnitLabel.Text; } set { _UnitLabel.Text = value; } }
        public string MaterialNameRangeSelectionText { get { return _NameSelection.Text; } set { _NameSelection.Text = value; } }
        public string PropertyNameRangeSelectionText { get { return _PropertySelection.Text; } set { _PropertySelection.Text = value; } }
        public string GlobalInstructionsGroupBoxText { get { return _GlobalInstructions.Text; } set { _GlobalInstructions.Text = value; } }
        public string GlobalFieldDependentDataLabel { get { return _GlobalFieldDependentData.Text; } set { _GlobalFieldDependentData.Text = value; } }
        public Image GlobalFieldDependentDataLabelImage { get { return _GlobalFieldDependentData.Image; } set { _GlobalFieldDependentData.Image = value; } }
        public bool GlobalFieldDependentDataLabelEnabled { get { return _GlobalFieldDependentData.Enabled; } set { _GlobalFieldDependentData.Enabled = value; } }
        public string GlobalMaterialPropertiesLabel { get { return _GlobalMaterialProperties.Text; } set { _GlobalMaterialProperties.Text = value; } }
        public Image GlobalMaterialPropertiesLabelImage { get { return _GlobalMaterialProperties.Image; } set { _GlobalMaterialProperties.Image = value; } }
        public Image MaterialNameRangeSelectionImage { get { return _NameSelection.Image; } set { _NameSelection.Image = value; } }
        public Image PropertyNameRangeSelectionImage { get { return _PropertySelection.Image; } set { _PropertySelection.Image = value; } }
        public Image MaterialPropertySettingsAssignValidLabelImage { get { return _AssignValid.Image; } set { _AssignValid.Image = value; } }
        public string MaterialPropertySettingsAssignValidLabel { get { return _AssignValid.Text; } set { _AssignValid.Text = value; } }
        /// <summary>
        /// Only a getter: the column collection itself is handed out so that headers and widths can
        /// be set on it directly.
        /// </summary>
        public DataGridViewColumnCollection MaterialPropertySettingsDataGridColumns { get { return _Grid.Columns; } }
        /// <summary>
        /// The array and the rows are kept in step. Setting stores the array and rebuilds the rows
        /// in the same order, so row i shows element i's name, range, property and unit.
        /// </summary>
        public MaterialPropertySettings[] MaterialPropertySettingsDataGrid
        {
            get { return _Settings; }
            set
            {
                _Settings = value;
                _Grid.Rows.Clear();
                foreach (var row in value)
                {
                    _Grid.Rows.Add(row.Name, row.Range, row.Property, row.Unit);
                }
            }
        }
        public int MaterialPropertySettingsDataGridSelectedIndex
        {
            // Returns -1 when the grid has no current row, for example when it is empty.
            get { return _Grid.CurrentRow == null ? -1 : _Grid.CurrentRow.Index; }
            // An index outside the rows clears the current cell instead of throwing. For example,
            // with 3 rows, both 3 and -1 leave no row current, and the getter then returns -1.
            set { _Grid.CurrentCell = value < 0 || value >= _Grid.Rows.Count ? null : _Grid.Rows[value].Cells[0]; }
        }
        public bool MaterialPropertySettingsDataGridEnabled { get { return _Grid.Enabled; } set { _Grid.Enabled = value; } }
        public string NamesLabel { get { return _Names.Text; } set { _Names.Text = value; } }
        public bool MaterialPropertyUnitsTreeEnabled { get { return _Tree.Enabled; } set { _Tree.Enabled = value; } }
        /// <summary>
        /// Assigning a node selects it in the tree and raises AfterSelect, so the controller's tree
        /// handler runs.
        /// </summary>
        public TreeNode MaterialUnitsPropertySelectedNode { get { return _Tree.SelectedNode; } set { _Tree.SelectedNode = value; } }
        /// <summary>
        /// Enables or disables the model input combo and the input unit box together. The getter
        /// reports only the combo, so the two match only while they are changed through this
        /// property.
        /// </summary>
        public bool ModelInputDataEnabled
        {
            get { return _ModelInput.Enabled; }
            set { _ModelInput.Enabled = _InputUnit.Enabled = value; }
        }
        /// <summary>
        /// The tree itself is exposed so that its nodes can be built and searched directly.
        /// </summary>
        public TreeView MaterialsDataTree { get { return _Tree; } }
        public bool FieldRangeButtonEnabled { get { return _FieldButton.Enabled; } set { _FieldButton.Enabled = value; } }
    }
}
