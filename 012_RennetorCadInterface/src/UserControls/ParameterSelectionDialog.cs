/*
 * A modal form that shows the parameter grid with a keep-in-file check box. The caller fills
 * ParamTreeDataGridView and sets the check box before showing the form. On OK the ticked names and
 * the check box state go to the ParameterUI given at construction. Cancel leaves both untouched.
 */
using System;
using System.Windows.Forms;
using Rennetor.CadInterface.CADParameters;

namespace Rennetor.CadInterface.UserControls
{
    /// <summary>
    /// The "Parameters" dialog: the document's parameters to tick for transfer, and whether the
    /// list is kept in the Inventor file.
    /// </summary>
    public class ParameterSelectionDialog : Form
    {
        private readonly ParameterUI m_parameterUI;
        private readonly CheckBox m_saveCheckBox;

        public ParamTreeDataGridView ParamTreeDataGridView { get; private set; }

        public Button OkButton { get; private set; }

        public ParameterSelectionDialog(ParameterUI parameterUI)
        {
            m_parameterUI = parameterUI;
            Text = LocalizationHelper.Localize("Parameters");
            Width = 520;
            Height = 420;
            StartPosition = FormStartPosition.CenterParent;

            ParamTreeDataGridView = new ParamTreeDataGridView { Dock = DockStyle.Fill };
            m_saveCheckBox = new CheckBox { Text = LocalizationHelper.Localize("Save_parameter_list_in_Inventor_file"), Dock = DockStyle.Left, AutoSize = true };
            // DialogResult OK closes the form only after the Click handler has run, so the list is
            // stored before the caller sees the result.
            OkButton = new Button { Text = LocalizationHelper.Localize("OK"), Dock = DockStyle.Right, DialogResult = DialogResult.OK };
            Button cancelButton = new Button { Text = LocalizationHelper.Localize("Cancel"), Dock = DockStyle.Right, DialogResult = DialogResult.Cancel };
            OkButton.Click += OkButton_Click;

            Panel bottom = new Panel { Dock = DockStyle.Bottom, Height = 32 };
            bottom.Controls.Add(m_saveCheckBox);
            bottom.Controls.Add(cancelButton);
            bottom.Controls.Add(OkButton);
            Controls.Add(ParamTreeDataGridView);
            Controls.Add(bottom);
            // Enter acts as OK and Esc as Cancel, so pressing Enter also runs OkButton_Click.
            AcceptButton = OkButton;
            CancelButton = cancelButton;
        }

        public void SetSaveCheckBox(bool check)
        {
            m_saveCheckBox.Checked = check;
        }

        /// <summary>
        /// The ticked parameters become the document's list; the check box decides whether the
        /// file keeps it.
        /// </summary>
        private void OkButton_Click(object sender, EventArgs e)
        {
            // Commits a tick that is still being edited; without this the current cell can keep
            // its old value and be missed.
            ParamTreeDataGridView.EndEdit();
            m_parameterUI.ParameterHandler.SetParameterList(ParamTreeDataGridView.GetSelectedNames());
            m_parameterUI.SetSaveInCadFileFlag(m_saveCheckBox.Checked);
        }
    }
}
