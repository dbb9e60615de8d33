/*
 * Drives the material settings form through IMaterialsDialogView. The constructor loads the model
 * inputs file, and Bind fills every caption, builds the property tree from the properties file and
 * shows the empty grid. Each view handler updates the view and then calls UpdateState, which
 * recomputes every status text and icon from the current text boxes, rows and selections. _Rows
 * and _RowProperties hold one entry per property-name cell: the first is what the grid shows, the
 * second carries the assigned group, API name, unit and constant. OnOkClick validates the
 * settings, deletes the sheet's existing material comments and writes new ones through
 * MaterialUtil.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Interop.Excel;
using Rennetor.LiveLink.Excel.Core;
using Rennetor.LiveLink.Excel.Core.Interfaces;
using Rennetor.LiveLink.Excel.Core.Util;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    /// <summary>
    /// Controller of the material settings dialog: the names and property ranges of the sheet, a
    /// property and unit assigned to each property name from the properties data file, and for
    /// field dependent data the field variable's cell and its model input from the model inputs
    /// data file. OK writes the material comments that MaterialUtil reads.
    /// </summary>
    public class MaterialDialogController : IMaterialDialogController
    {
        /// <summary>
        /// These are the text prefixes of material comments. On OK, every sheet comment that starts
        /// with one of them is deleted before the new comments are written, so settings from an
        /// earlier run do not remain next to the new ones.
        /// </summary>
        private static readonly string[] _MaterialComments = { "RENNETOR Name", "RENNETOR Property", "RENNETOR Modelinput" };

        private readonly IMaterialsDialogView _View;
        private readonly MaterialSettings _Command;
        private readonly IConstants _Constants;
        private readonly ILocalisationResolver _Localisation;
        private readonly IExcelRangeUtil _RangeUtil;
        private readonly List<ModelInputData> _ModelInputs;
        /// <summary>
        /// The two lists are index-aligned: entry i of each belongs to grid row i. They are always
        /// replaced together, and the handlers index _RowProperties by the grid's row index.
        /// </summary>
        private List<MaterialPropertySettings> _Rows = new List<MaterialPropertySettings>();
        private List<IDialogProperties> _RowProperties = new List<IDialogProperties>();

        public MaterialDialogController(IMaterialsDialogView view, ICommand command)
        {
            _View = view ?? throw new ArgumentNullException("view");
            // The cast throws when the command is not a MaterialSettings, so this controller only
            // works with that command.
            _Command = (MaterialSettings)command;
            _Constants = _Command.Builder.CreateConstants();
            _Localisation = _Command.Builder.CreateLocalisationResolver();
            _RangeUtil = _Command.Builder.CreateExcelRangeUtil();
            // Each line of the model inputs file needs at least four ';' fields, in this order:
            // model input, display name, unit, local property. For example, "a;b;c;d" gives
            // ModelInput a, DisplayName b, Unit c and LocalProperty d. Extra fields are ignored,
            // and a line with fewer fields makes the indexing throw.
            _ModelInputs = ReadData(_Constants.ModelInputsFile)
                .Select(f => new ModelInputData { ModelInput = f[0], DisplayName = f[1], Unit = f[2], LocalProperty = f[3] }).ToList();
            Bind();
        }

        public void Bind()
        {
            _View.Title = _Localisation.LocalizeAndCapitalize("Material_settings", false);
            _View.FormIcon = Icon.FromHandle(Properties.Resources.llexcel_material_constant.GetHicon());
            _View.OkButtonText = _Localisation.Localize("OK");
            _View.CancelButtonText = _Localisation.Localize("Cancel");
            _View.GlobalInstructionsGroupBoxText = _Localisation.LocalizeAndCapitalize("Instructions", false);
            _View.GlobalMaterialPropertiesLabel = _Localisation.Localize("Select_the_material_names_and_the_property_names_and_assign_a_property_to_each_name");
            _View.GlobalMaterialPropertiesLabelImage = Properties.Resources.llexcel_material_constant;
            _View.GlobalFieldDependentDataLabel = _Localisation.Localize("For_field_dependent_data_assign_a_model_input_to_the_field_variable");
            _View.GlobalFieldDependentDataLabelImage = Properties.Resources.llexcel_material_new;
            _View.MaterialPropertiesTab = _Localisation.LocalizeAndCapitalize("Material_properties", false);
            _View.PropertyInstructionsGroupBoxText = _Localisation.LocalizeAndCapitalize("Selections", false);
            _View.DataRangeGroupBoxText = _Localisation.LocalizeAndCapitalize("Data_range", false);
            _View.MaterialNamesRangeLabel = string.Format("{0}:", _Localisation.Localize("Material_names"));
            _View.PropertyNamesLabel = string.Format("{0}:", _Localisation.Localize("Property_names"));
            _View.MaterialPropertyGroupBoxText = _Localisation.LocalizeAndCapitalize("Material_property", false);
            _View.NamesLabel = string.Format("{0}:", _Localisation.Localize("Property_names"));
            _View.ValidPropertiesLabel = string.Format("{0}:", _Localisation.Localize("Valid_properties"));
            _View.MaterialPropertiesUnitLabel = string.Format("{0}:", _Localisation.Localize("Unit"));
            _View.AssignButtonText = _Localisation.Localize("Assign");
            var headers = new[] { "Name", "Range", "Property", "Unit" };
            // The loop stops at the shorter of the header list and the grid's columns, so a grid
            // with fewer than four columns gets only the first headers.
            for (var i = 0; i < headers.Length && i < _View.MaterialPropertySettingsDataGridColumns.Count; i++)
            {
                _View.MaterialPropertySettingsDataGridColumns[i].HeaderText = _Localisation.Localize(headers[i]);
            }
            _View.FieldDependentDataTab = _Localisation.LocalizeAndCapitalize("Field_dependent_data", false);
            _View.NewFeaturesCheckBoxText = _Localisation.Localize("Field_dependent_data");
            _View.FieldVariableSettingsGroupBoxText = _Localisation.LocalizeAndCapitalize("Field_variable", false);
            _View.FieldVariableNameRangeLabel = string.Format("{0}:", _Localisation.Localize("Field_variable_name"));
            _View.AssignedModelInputLabel = string.Format("{0}:", _Localisation.Localize("Model_input"));
            _View.UnitLabel = string.Format("{0}:", _Localisation.Localize("Unit"));
            _View.FieldInstructionsGroupBoxText = _Localisation.LocalizeAndCapitalize("Selections", false);
            // The combo items keep file order, so a combo index is also an index into
            // _ModelInputs, and SelectedModelInput relies on this.
            _View.ModelInputComboBox = _ModelInputs.Select(input => input.DisplayName).ToArray();
            _View.ModelInputComboBoxSelected = -1;

            var tree = _View.MaterialsDataTree;
            tree.Nodes.Clear();
            // Each properties file line is read as group; API name; display name; unit. The unit
            // field, index 3, is used in OnTreeAfterSelect.
            foreach (var property in ReadData(_Constants.MaterialPropertiesDataFile))
            {
                // Group nodes are keyed by group name. The key lookup returns null when the group
                // is absent, so the first line of a group creates its node and later lines reuse
                // it. For example, "G;p1;A;u" and "G;p2;B;v" give one node G with the children "A
                // (p1)" and "B (p2)".
                var group = tree.Nodes[property[0]] ?? tree.Nodes.Add(property[0], property[0]);
                // The child's key is the API name, which OnPropsDataGridViewRowEnter uses to find
                // the node again. The Tag keeps the whole field array, which SelectedProperty
                // returns.
                group.Nodes.Add(property[1], string.Format("{0} ({1})", property[2], property[1])).Tag = property;
            }
            // _Rows is still empty during construction, so the grid starts with no rows.
            _View.MaterialPropertySettingsDataGrid = _Rows.ToArray();
            EnableFieldData();
            UpdateState();
        }

        public void OnNamesRangeButtonClick()
        {
            // When the selection gives null, as on a cancel, the text box keeps its current range.
            var range = Select("Material_names", _View.MaterialNamesRangeTextBox);
            if (range != null)
            {
                _View.MaterialNamesRangeTextBox = _RangeUtil.Range2String(range);
            }
        }

        public void OnNamesRangeTextChanged()
        {
            UpdateState();
        }

        public void OnPropRangeButtonClick()
        {
            var range = Select("Property_names", _View.PropertyNamesRangeTextBox);
            if (range != null)
            {
                _View.PropertyNamesRangeTextBox = _RangeUtil.Range2String(range);
            }
        }

        /// <summary>
        /// A row in the grid for each cell of a one-row range, with no property assigned yet.
        /// </summary>
        public void OnPropertiesRangeTextChanged()
        {
            // Both lists are rebuilt on every change of the property range text, so all earlier
            // assignments are discarded.
            _Rows = new List<MaterialPropertySettings>();
            _RowProperties = new List<IDialogProperties>();
            var range = SheetRange(_View.PropertyNamesRangeTextBox);
            // Only a range that resolves and spans a single row produces rows. For example,
            // "B1:D1" gives three rows named from B1, C1 and D1. Blank text, an unresolvable range
            // or a multi-row range leaves the grid empty and disabled.
            if (range != null && !_RangeUtil.HasMoreThanOneRow(range))
            {
                foreach (Range cell in range)
                {
                    _Rows.Add(new MaterialPropertySettings { Name = _Command.ExcelUtil.GetCell(cell), Range = _RangeUtil.Range2String(cell), Unit = string.Empty });
                    // Each row starts with fresh properties built from MaterialPropertiesProperty2
                    // and counts as unassigned until Assign sets its API name.
                    _RowProperties.Add(new DialogProperties(_Constants.MaterialPropertiesProperty2));
                }
            }
            _View.MaterialPropertySettingsDataGrid = _Rows.ToArray();
            _View.MaterialPropertySettingsDataGridEnabled = _Rows.Count > 0;
            _View.MaterialPropertyUnitsTreeEnabled = _Rows.Count > 0;
            UpdateState();
        }

        /// <summary>
        /// Shows the row's property in the tree and its unit.
        /// </summary>
        public void OnPropsDataGridViewRowEnter(int rowIndex)
        {
            // The guard ignores a -1 index and any index left over from before the grid was
            // replaced.
            if (rowIndex < 0 || rowIndex >= _Rows.Count)
            {
                return;
            }
            var properties = _RowProperties[rowIndex];
            // The stored group and API name locate the row's node. When either lookup finds
            // nothing, the tree selection and the unit box are left as they are.
            var group = _View.MaterialsDataTree.Nodes[properties.GetString("propertygroup")];
            var node = group == null ? null : group.Nodes[properties.GetString("apiname")];
            if (node != null)
            {
                _View.MaterialUnitsPropertySelectedNode = node;
                // The row's stored unit is written after the node is selected, so it is the value
                // left in the unit box.
                _View.UnitTextBox = _Rows[rowIndex].Unit;
            }
        }

        /// <summary>
        /// A property chosen in the tree brings its usual unit.
        /// </summary>
        public void OnTreeAfterSelect()
        {
            var property = SelectedProperty();
            // Group nodes carry no string[] Tag, so selecting a group gives null, which disables
            // the unit box and leaves its text unchanged.
            _View.UnitTextBoxEnabled = property != null;
            if (property != null)
            {
                _View.UnitTextBox = property[3];
            }
            UpdateState();
        }

        public void OnUnitTextBoxTextChanged()
        {
            UpdateState();
        }

        /// <summary>
        /// The property chosen in the tree, with the unit typed, goes to the selected row.
        /// </summary>
        public void OnAssignButtonClick()
        {
            var row = _View.MaterialPropertySettingsDataGridSelectedIndex;
            var property = SelectedProperty();
            // Assigning needs a valid grid row, a property node and a non-blank unit. Without all
            // three, the click does nothing.
            if (!CanAssign(row, property))
            {
                return;
            }
            var properties = _RowProperties[row];
            properties.Set("propertygroup", property[0]);
            properties.Set("apiname", property[1]);
            // The unit is trimmed, and the same trimmed text is stored both here and in the grid
            // row.
            properties.Set("unit", _View.UnitTextBox.Trim());
            properties.Set("constant", 0);
            _Rows[row].Property = property[1];
            _Rows[row].Unit = _View.UnitTextBox.Trim();
            // The grid is rebound from _Rows so that it shows the assignment, and then the
            // selection is set back to the row just assigned.
            _View.MaterialPropertySettingsDataGrid = _Rows.ToArray();
            _View.MaterialPropertySettingsDataGridSelectedIndex = row;
            UpdateState();
        }

        public void OnNewFeaturesCheckBoxCheckChanged()
        {
            EnableFieldData();
            UpdateState();
        }

        public void OnFieldRangeButtonClick()
        {
            var range = Select("Field_variable_name", _View.FieldVariableNameRangeTextBox);
            if (range != null)
            {
                _View.FieldVariableNameRangeTextBox = _RangeUtil.Range2String(range);
            }
        }

        public void OnFieldVariableNameRangeTextChanged()
        {
            UpdateState();
        }

        public void OnModelInputComboBoxSelectedIndexChanged()
        {
            var input = SelectedModelInput();
            if (input != null)
            {
                _View.UnitInputTextBox = input.Unit;
                // For example, local property "rho" with unit "u" gives the label "rho [u]".
                _View.ModelInputUnitLabel = string.Format("{0} [{1}]", input.LocalProperty, input.Unit);
            }
            UpdateState();
        }

        /// <summary>
        /// An emptied unit goes back to the model input's own.
        /// </summary>
        public void OnInputUnitTextBoxValidating()
        {
            var input = SelectedModelInput();
            // Only a blank or whitespace-only unit is replaced. Any other typed unit is kept, even
            // when it differs from the model input's unit.
            if (input != null && string.IsNullOrWhiteSpace(_View.UnitInputTextBox))
            {
                _View.UnitInputTextBox = input.Unit;
            }
            UpdateState();
        }

        /// <summary>
        /// Replaces the sheet's material comments with the dialog's settings and closes it; tells
        /// what is missing instead when the settings are incomplete.
        /// </summary>
        public void OnOkClick()
        {
            var names = SheetRange(_View.MaterialNamesRangeTextBox);
            var props = SheetRange(_View.PropertyNamesRangeTextBox);
            var field = _View.NewFeaturesCheckBox;
            var fieldCell = field ? SheetRange(_View.FieldVariableNameRangeTextBox) : null;
            var input = SelectedModelInput();
            string error = null;
            // The checks run in order, and only the first one that fails is reported, as a single
            // localized error.
            if (names == null || props == null || _Rows.Count == 0)
            {
                error = "Select_the_material_names_and_the_property_names";
            }
            else if (_RowProperties.Any(properties => string.IsNullOrEmpty(properties.GetString("apiname"))))
            {
                error = "Assign_a_property_to_each_property_name";
            }
            else if (field && (fieldCell == null || input == null))
            {
                error = "Select_the_field_variable_and_its_model_input";
            }
            else if (field && names.Count != 1)
            {
                error = "Exactly_one_cell_must_contain_the_material_name_when_defining_field_dependent_data";
            }
            if (error != null)
            {
                using (var dialog = _Command.Builder.CreateDialogService())
                {
                    dialog.ShowErrorDialog(_Localisation.LocalizeError(error));
                }
                return;
            }
            // MaterialUtil's own name and property checks run only after the dialog's checks pass.
            // If either fails, the method returns before any comment is touched and the dialog
            // stays open.
            if (!_Command.MaterialUtil.CheckNames(names) || !_Command.MaterialUtil.CheckProps(props))
            {
                return;
            }

            var excelUtil = _Command.ExcelUtil;
            // The matching comments are collected into a list before any of them is deleted, so
            // the deletion does not run over the sheet's live comment collection.
            excelUtil.DeleteComments(_Command.Sheet.Comments.Cast<Comment>()
                .Where(comment => _MaterialComments.Any(kind => comment.Text().StartsWith(kind))).ToList());
            foreach (Range cell in names)
            {
                var name = excelUtil.GetCell(cell);
                // For field dependent data the name comment gets the cell's range text as its last
                // argument instead of the name. This is the single name cell enforced above.
                _Command.MaterialUtil.SetCommentName(cell, name, field ? _RangeUtil.Range2String(cell) : name);
            }
            // The property cells are walked in the same order used to build the rows, so the
            // counter pairs each cell with its own assignments.
            var row = 0;
            foreach (Range cell in props)
            {
                _Command.MaterialUtil.SetCommentProp(cell, excelUtil.GetCell(cell), _RowProperties[row++]);
            }
            if (field)
            {
                var properties = new DialogProperties(_Constants.MaterialPropertiesModelInput);
                properties.Set("modelinput", input.ModelInput);
                properties.Set("unit", _View.UnitInputTextBox.Trim());
                properties.Set("localproperty", input.LocalProperty);
                // The field variable cell's content is passed as the name for the model input
                // comment.
                _Command.MaterialUtil.SetCommentModelInput(fieldCell, excelUtil.GetCell(fieldCell), properties);
            }
            ((Form)_View).DialogResult = DialogResult.OK;
        }

        private void EnableFieldData()
        {
            // Every field-dependent control is enabled or disabled together with the checkbox.
            var field = _View.NewFeaturesCheckBox;
            _View.FieldVariableSettingsGroupBoxEnabled = field;
            _View.FieldVariableNameRangeLabelEnabled = field;
            _View.FieldVariableNameRangeTextBoxEnabled = field;
            _View.FieldRangeButtonEnabled = field;
            _View.AssignedModelInputLabelEnabled = field;
            _View.ModelInputDataEnabled = field;
            _View.UnitLabelEnabled = field;
            _View.ModelInputUnitLabelEnabled = field;
            _View.CellSelectionLabelEnabled = field;
            _View.AssignModelInputSelectionLabelEnabled = field;
            _View.GlobalFieldDependentDataLabelEnabled = field;
        }

        /// <summary>
        /// The selection labels tell what is chosen and what is still missing.
        /// </summary>
        private void UpdateState()
        {
            var names = SheetRange(_View.MaterialNamesRangeTextBox);
            // The names count as valid only when they lie in one column. The text shows the cell
            // count: A2:A5 gives "Material names: 4", with the label localized.
            var namesValid = names != null && !_RangeUtil.HasMoreThanOneColumn(names);
            _View.MaterialNameRangeSelectionText = namesValid
                ? string.Format("{0}: {1}", _Localisation.Localize("Material_names"), names.Count)
                : _Localisation.Localize("Select_the_material_names_in_one_column");
            _View.MaterialNameRangeSelectionImage = Status(namesValid);

            // Rows with a non-empty API name count as assigned. Two of three rows assigned shows
            // 2/3, and the icon turns to defined only when every row is assigned.
            var assigned = _RowProperties.Count(properties => !string.IsNullOrEmpty(properties.GetString("apiname")));
            _View.PropertyNameRangeSelectionText = _Rows.Count > 0
                ? string.Format("{0}: {1}/{2}", _Localisation.Localize("Assigned_properties"), assigned, _Rows.Count)
                : _Localisation.Localize("Select_the_property_names_in_one_row");
            _View.PropertyNameRangeSelectionImage = Status(_Rows.Count > 0 && assigned == _Rows.Count);

            var canAssign = CanAssign(_View.MaterialPropertySettingsDataGridSelectedIndex, SelectedProperty());
            _View.MaterialPropertySettingsAssignValidLabel = _Localisation.Localize(canAssign ? "Assign_the_property_to_the_selected_name" : "Select_a_name_a_property_and_its_unit");
            _View.MaterialPropertySettingsAssignValidLabelImage = Status(canAssign);

            var fieldCell = SheetRange(_View.FieldVariableNameRangeTextBox);
            // The field status needs exactly one cell. It is computed even while the checkbox is
            // off.
            var fieldValid = fieldCell != null && fieldCell.Count == 1;
            _View.CellSelectionLabel = fieldValid
                ? string.Format("{0}: {1}", _Localisation.Localize("Field_variable_name"), _Command.ExcelUtil.GetCell(fieldCell))
                : _Localisation.Localize("Select_the_cell_of_the_field_variable_name");
            _View.CellSelectionLabelImage = Status(fieldValid);
            var input = SelectedModelInput();
            // The model input counts as chosen only when an input is selected and its unit text is
            // not blank.
            var inputValid = input != null && !string.IsNullOrWhiteSpace(_View.UnitInputTextBox);
            _View.AssignModelInputSelectionLabel = inputValid
                ? string.Format("{0}: {1} [{2}]", _Localisation.Localize("Model_input"), input.DisplayName, _View.UnitInputTextBox)
                : _Localisation.Localize("Assign_a_model_input_and_its_unit");
            _View.AssignModelInputSelectionLabelImage = Status(inputValid);
        }

        private bool CanAssign(int row, string[] property)
        {
            // The Assign button and the status label share this test, so the label always matches
            // what Assign would do.
            return row >= 0 && row < _Rows.Count && property != null && !string.IsNullOrWhiteSpace(_View.UnitTextBox);
        }

        private static Image Status(bool valid)
        {
            return valid ? Properties.Resources.llexcel_material_defined : Properties.Resources.llexcel_material_undefined;
        }

        private string[] SelectedProperty()
        {
            var node = _View.MaterialUnitsPropertySelectedNode;
            // No selection, or a group node without a string[] Tag, gives null.
            return node == null ? null : node.Tag as string[];
        }

        private ModelInputData SelectedModelInput()
        {
            var index = _View.ModelInputComboBoxSelected;
            // An index of -1, or any index outside the list, gives null.
            return index >= 0 && index < _ModelInputs.Count ? _ModelInputs[index] : null;
        }

        private Range SheetRange(string text)
        {
            // Blank text gives null without calling the range util. Otherwise the trimmed text is
            // resolved on the command's sheet.
            return string.IsNullOrWhiteSpace(text) ? null : _RangeUtil.String2Range(text.Trim(), _Command.Sheet);
        }

        private Range Select(string prompt, string current)
        {
            // The localized prompt is shown under the dialog's title, with the form passed to
            // DoSelect.
            return _RangeUtil.DoSelect(_View.Title, _Localisation.Localize(prompt), current, (Form)_View);
        }

        /// <summary>
        /// The fields of the lines of a data file beside the add-in; # starts a comment line.
        /// </summary>
        private IEnumerable<string[]> ReadData(string fileName)
        {
            // The data files are read from the directory given by GetCurrentAssemblyPath.
            // ReadAllLines throws when the file is missing.
            var path = Path.Combine(_Command.Builder.CreateRennetorPathResolver().GetCurrentAssemblyPath(), fileName);
            // Blank lines are skipped, and so are lines whose very first character is '#'. The '#'
            // test runs on the untrimmed line, so "  #x" is kept. Fields are split on ';' and are
            // not trimmed.
            return File.ReadAllLines(path).Where(line => line.Trim().Length > 0 && !line.StartsWith("#")).Select(line => line.Split(';'));
        }
    }
}
