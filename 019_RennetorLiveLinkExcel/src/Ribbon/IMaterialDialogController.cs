namespace Rennetor.LiveLink.Excel.Ribbon
{
    /// <summary>
    /// Controller interface for the Model Materials dialog.
    /// </summary>
    public interface IMaterialDialogController : IFormController
    {
        /// <summary>
        /// Called when the assign button is pressed.
        /// </summary>
        void OnAssignButtonClick();
        /// <summary>
        /// Called when the range button for the field variable name(s) is pressed.
        /// </summary>
        void OnFieldRangeButtonClick();
        /// <summary>
        /// Called when the list of model inputs is changed.
        /// </summary>
        void OnModelInputComboBoxSelectedIndexChanged();
        /// <summary>
        /// Called when the range text box for the field variable name(s) is changed.
        /// </summary>
        void OnFieldVariableNameRangeTextChanged();
        /// <summary>
        /// Called when the range button for the name is pressed.
        /// </summary>
        void OnNamesRangeButtonClick();
        /// <summary>
        /// Called when the text in the range box for the model name is changed.
        /// </summary>
        void OnNamesRangeTextChanged();
        /// <summary>
        /// Called when the new features checkbox value is changed.
        /// </summary>
        void OnNewFeaturesCheckBoxCheckChanged();
        /// <summary>
        /// Called when the ok button is clicked.
        /// </summary>
        void OnOkClick();
        /// <summary>
        /// Called when the properites range text box is changed.
        /// </summary>
        void OnPropertiesRangeTextChanged();
        /// <summary>
        /// Called when the properites range button is clicked.
        /// </summary>
        void OnPropRangeButtonClick();
        /// <summary>
        /// Called when a row of the properties grid is entered.
        /// </summary>
        void OnPropsDataGridViewRowEnter(int rowIndex);
        /// <summary>
        /// Called after a node in the tree is selected.
        /// </summary>
        void OnTreeAfterSelect();
        /// <summary>
        /// Called while the input unit text box is being validated.
        /// </summary>
        void OnInputUnitTextBoxValidating();
        /// <summary>
        /// Called when the unit text changes.
        /// </summary>
        void OnUnitTextBoxTextChanged();
    }
}
