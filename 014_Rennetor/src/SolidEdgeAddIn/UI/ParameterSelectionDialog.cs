/*
 * Builds a WinForms dialog in code: a checked list of the handler's variable names fills the form,
 * and OK and Cancel sit on a strip below it. Names that the handler already reports as selected
 * start checked. Only the OK click writes the checked names back, so Cancel or closing the form
 * leaves the selection unchanged.
 */
using System.Linq;
using System.Windows.Forms;
using Rennetor.CadInterface;
using Rennetor.SolidEdgeAddIn.CADParameters;
using SolidEdgeFramework;

namespace SolidEdgeAddIn.UI
{
    /// <summary>
    /// Lists the active document's variables with their values; the ones checked when OK is
    /// pressed become the document's selected parameters.
    /// </summary>
    public class ParameterSelectionDialog : Form
    {
        private readonly SEParameterHandler _parameterHandler;

        public ParameterSelectionDialog(SEParameterHandler parameterHandler)
        {
            _parameterHandler = parameterHandler;
            Text = LocalizationHelper.Localize("Parameters");
            var selected = parameterHandler.GetSelectedParameterNames();
            Parameters = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };
            foreach (Variable variable in parameterHandler.GetParameters())
                Parameters.Items.Add(variable.Name, selected.Contains(variable.Name));

            var ok = new Button { Text = LocalizationHelper.Localize("OK"), DialogResult = DialogResult.OK, Dock = DockStyle.Right };
            var cancel = new Button { Text = LocalizationHelper.Localize("Cancel"), DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            // The Click handler runs before the form closes through the button's DialogResult, so
            // the selection is already stored when ShowDialog returns OK.
            ok.Click += (s, e) => _parameterHandler.SetSelectedParameterNames(Parameters.CheckedItems.Cast<string>());
            var buttons = new Panel { Dock = DockStyle.Bottom, Height = 30 };
            // Both buttons dock right, and the one added later is docked first, so Cancel sits at
            // the far right with OK to its left.
            buttons.Controls.Add(ok);
            buttons.Controls.Add(cancel);
            // The list is added before the button panel. WinForms docks the last-added control
            // first, so the bottom panel takes its 30 pixels and the list fills the rest.
            Controls.Add(Parameters);
            Controls.Add(buttons);
            // Enter presses OK and Escape presses Cancel.
            AcceptButton = ok;
            CancelButton = cancel;
            StartPosition = FormStartPosition.CenterParent;
        }

        /// <summary>The variable names, checked where selected.</summary>
        public CheckedListBox Parameters { get; private set; }
    }
}
