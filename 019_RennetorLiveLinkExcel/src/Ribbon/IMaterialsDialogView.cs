/*
 * A view contract for a materials dialog that has a field-dependent data area and a material
 * properties area. The first holds a variable-name range and model-input assignment. The second
 * holds material-name and property-name ranges and a settings grid. Most items come as a caption
 * plus an Enabled flag, and several instruction labels also carry an Image, so a controller can
 * show an icon beside the text. The grid is exposed both as its column collection and as a
 * MaterialPropertySettings array. The two trees hand out WinForms TreeNode and TreeView objects
 * directly, so any implementation is built on WinForms controls.
 */
using Rennetor.LiveLink.Excel.Core;
using System.Drawing;
using System.Windows.Forms;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    public interface IMaterialsDialogView
    {
        string Title { get; set; }
        Icon FormIcon { get; set; }
        string OkButtonText { get; set; }
        string CancelButtonText { get; set; }
        string PropertyInstructionsGroupBoxText { get; set; }
        string FieldDependentDataTab { get; set; }
        string FieldVariableSettingsGroupBoxText { get; set; }
        bool FieldVariableSettingsGroupBoxEnabled { get; set; }
        string FieldVariableNameRangeLabel { get; set; }
        bool FieldVariableNameRangeLabelEnabled { get; set; }
        string FieldVariableNameRangeTextBox { get; set; }
        bool FieldVariableNameRangeTextBoxEnabled { get; set; }
        string AssignedModelInputLabel { get; set; }
        bool AssignedModelInputLabelEnabled { get; set; }
        string UnitLabel { get; set; }
        bool UnitLabelEnabled { get; set; }
        string NewFeaturesCheckBoxText { get; set; }
        /// <summary>
        /// Holds the checked state that belongs with NewFeaturesCheckBoxText.
        /// </summary>
        bool NewFeaturesCheckBox { get; set; }
        string FieldInstructionsGroupBoxText { get; set; }
        bool CellSelectionLabelEnabled { get; set; }
        string CellSelectionLabel { get; set; }
        /// <summary>
        /// Each instruction label can carry an Image alongside its text and enabled flag, so the
        /// three can be changed together for one step.
        /// </summary>
        Image CellSelectionLabelImage { get; set; }
        bool AssignModelInputSelectionLabelEnabled { get; set; }
        string AssignModelInputSelectionLabel { get; set; }
        Image AssignModelInputSelectionLabelImage { get; set; }
        string UnitInputTextBox { get; set; }
        /// <summary>
        /// ModelInputComboBoxSelected is a position in this array and is meaningful only within its
        /// bounds.
        /// </summary>
        string[] ModelInputComboBox { get; set; }
        int ModelInputComboBoxSelected { get; set; }
        string ModelInputUnitLabel { get; set; }
        bool ModelInputUnitLabelEnabled { get; set; }
        string AssignButtonText { get; set; }
        string MaterialPropertiesTab { get; set; }
        string DataRangeGroupBoxText { get; set; }
        string MaterialNamesRangeLabel { get; set; }
        string MaterialNamesRangeTextBox { get; set; }
        string PropertyNamesLabel { get; set; }
        string PropertyNamesRangeTextBox { get; set; }
        string MaterialPropertyGroupBoxText { get; set; }
        string UnitTextBox { get; set; }
        bool UnitTextBoxEnabled { get; set; }
        string ValidPropertiesLabel { get; set; }
        string MaterialPropertiesUnitLabel { get; set; }
        string MaterialNameRangeSelectionText { get; set; }
        string PropertyNameRangeSelectionText { get; set; }
        string GlobalInstructionsGroupBoxText { get; set; }
        string GlobalFieldDependentDataLabel { get; set; }
        Image GlobalFieldDependentDataLabelImage { get; set; }
        bool GlobalFieldDependentDataLabelEnabled { get; set; }
        string GlobalMaterialPropertiesLabel { get; set; }
        Image GlobalMaterialPropertiesLabelImage { get; set; }
        Image MaterialNameRangeSelectionImage { get; set; }
        Image PropertyNameRangeSelectionImage { get; set; }
        Image MaterialPropertySettingsAssignValidLabelImage { get; set; }
        string MaterialPropertySettingsAssignValidLabel { get; set; }
        /// <summary>
        /// Getter only: callers change the grid's columns through the returned collection and
        /// cannot assign a new one.
        /// </summary>
        System.Windows.Forms.DataGridViewColumnCollection MaterialPropertySettingsDataGridColumns { get; }
        /// <summary>
        /// Rows are exchanged as a whole MaterialPropertySettings array. The selected index that
        /// follows refers to a position in that array.
        /// </summary>
        MaterialPropertySettings[] MaterialPropertySettingsDataGrid { get; set; }
        int MaterialPropertySettingsDataGridSelectedIndex { get; set; }
        bool MaterialPropertySettingsDataGridEnabled { get; set; }
        string NamesLabel { get; set; }
        bool MaterialPropertyUnitsTreeEnabled { get; set; }
        /// <summary>
        /// Exposes the units tree's selection as a WinForms TreeNode rather than as a text path.
        /// </summary>
        TreeNode MaterialUnitsPropertySelectedNode { get; set; }
        bool ModelInputDataEnabled { get; set; }
        /// <summary>
        /// Getter only: the materials tree is handed out as a TreeView, so callers fill and query
        /// it through the TreeView API.
        /// </summary>
        TreeView MaterialsDataTree { get; }
        bool FieldRangeButtonEnabled { get; set; }
    }
}
