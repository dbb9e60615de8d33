/*
 * Shows a dialog listing the selector's parameter ranges with multiple selection, plus check boxes
 * for variable and function definitions, all labelled and preset from a DefinitionsUpdateSelector.
 * Clicking OK copies the chosen indices and check states back into the same selector before the
 * dialog closes with DialogResult.OK. Cancel leaves the selector untouched.
 */
using System.Linq;
using System.Windows.Forms;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    /// <summary>
    /// Chooses the parameter tables, and whether variable and function tables, to push to the model.
    /// Filled from the selector, which gets the choice back on OK.
    /// </summary>
    public class DefinitionsUpdateForm : HelpBaseForm
    {
        private readonly ListBox _ParamRanges = new ListBox { Width = 300, Height = 150, SelectionMode = SelectionMode.MultiExtended, Name = "ranges" };
        private readonly CheckBox _Variables = new CheckBox { AutoSize = true, Name = "variables" };
        private readonly CheckBox _Functions = new CheckBox { AutoSize = true, Name = "functions" };

        public DefinitionsUpdateForm(DefinitionsUpdateSelector selector) : base("llexcelribbon_updatedefinitions")
        {
            // The OK button's DialogResult closes the form after its Click handler has run.
            var ok = new Button { Text = selector.OkButtonText, DialogResult = DialogResult.OK, Name = "ok" };
            var cancel = new Button { Text = selector.CancelButtonText, DialogResult = DialogResult.Cancel, Name = "cancel" };
            var tips = new ToolTip();
            Text = selector.Title;
            Icon = selector.FormIcon;
            // Null lists count as empty, so the dialog still opens with no ranges.
            _ParamRanges.Items.AddRange(selector.ParamRanges ?? new string[0]);
            // Runs after the items are added because each index must point at an existing item;
            // SetSelected throws for an index outside the list.
            foreach (var index in selector.ParamRangesSelected ?? new int[0])
            {
                _ParamRanges.SetSelected(index, true);
            }
            tips.SetToolTip(_ParamRanges, selector.ParamtersTooltip);
            _Variables.Text = selector.VariableDefinitionsLabel;
            _Variables.Checked = selector.UpdateVariableDefinitions;
            // A disabled box still shows, and on OK reports, its preset Checked value.
            _Variables.Enabled = selector.UpdateVariableDefinitionsEnabled;
            tips.SetToolTip(_Variables, selector.VariablesTooltip);
            _Functions.Text = selector.FunctionDefinitionsLabel;
            _Functions.Checked = selector.UpdateFunctionDefinitions;
            _Functions.Enabled = selector.UpdateFunctionDefinitionsEnabled;
            tips.SetToolTip(_Functions, selector.FunctionsTooltip);
            ok.Click += (s, e) =>
            {
                // Replaces the previous selection outright; an empty array means no ranges were
                // chosen.
                selector.ParamRangesSelected = _ParamRanges.SelectedIndices.Cast<int>().ToArray();
                selector.UpdateVariableDefinitions = _Variables.Checked;
                selector.UpdateFunctionDefinitions = _Functions.Checked;
            };

            var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown };
            panel.Controls.AddRange(new Control[] { new Label { Text = selector.ParameterRangesLabel, AutoSize = true }, _ParamRanges, _Variables, _Functions, ok, cancel });
            Controls.Add(panel);
            AutoSize = true;
            AcceptButton = ok;
            CancelButton = cancel;
        }
    }
}
