/*
 * Builds the interpolation dialog in code: a description label, data-set and parameter-set lists,
 * an expression box, a coordinate range box with a "..." button, a header check box and OK/Cancel,
 * all stacked in one top-down flow panel. A SelectInterpolationController is created with this
 * view and the command, and the data-set change, the range button and the OK click are forwarded
 * to it. Every view property reads or writes a control, except CurrentDataSet, which is a plain
 * value kept on the form. The selection setters turn an index past the end of a list into −1
 * instead of throwing.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Rennetor.LiveLink.Excel.Core.Interfaces;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    /// <summary>
    /// The interpolation dialog: data set, parameter value, expression, coordinates range.
    /// </summary>
    public class SelectInterpolationForm : HelpBaseForm, ISelectInterpView
    {
        private readonly Label _Text = new Label { AutoSize = true };
        private readonly Label _DataSetLabel = new Label { AutoSize = true };
        private readonly ComboBox _DataSet = new ComboBox { Width = 300, DropDownStyle = ComboBoxStyle.DropDownList, Name = "dataset" };
        private readonly Label _ParameterLabel = new Label { AutoSize = true };
        private readonly ComboBox _ParamSet = new ComboBox { Width = 300, DropDownStyle = ComboBoxStyle.DropDownList, Name = "paramset" };
        private readonly Label _ExpressionLabel = new Label { AutoSize = true };
        private readonly TextBox _Expression = new TextBox { Width = 300, Name = "expression" };
        private readonly Label _CoordinatesLabel = new Label { AutoSize = true };
        private readonly TextBox _Range = new TextBox { Width = 220, Name = "range" };
        /// <summary>
        /// The button's text is fixed here and is not exposed through the view, so it is never
        /// localised.
        /// </summary>
        private readonly Button _RangeButton = new Button { Text = "...", Width = 30, Name = "rangebutton" };
        private readonly CheckBox _IncludeHeader = new CheckBox { AutoSize = true, Name = "header" };
        private readonly Button _Ok = new Button { DialogResult = DialogResult.OK, Name = "ok" };
        private readonly Button _Cancel = new Button { DialogResult = DialogResult.Cancel, Name = "cancel" };

        public SelectInterpolationForm(ICommand command) : base("llexcelribbon_interpolation")
        {
            var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown };
            panel.Controls.AddRange(new Control[] { _Text, _DataSetLabel, _DataSet, _ParameterLabel, _ParamSet, _ExpressionLabel, _Expression,
                _CoordinatesLabel, _Range, _RangeButton, _IncludeHeader, _Ok, _Cancel });
            Controls.Add(panel);
            AutoSize = true;
            AcceptButton = _Ok;
            CancelButton = _Cancel;
            var controller = new SelectInterpolationController(this, command);
            // There is no Initialised guard, so setting DataSetSelected in code also raises
            // SelectedIndexChanged and reaches the controller.
            _DataSet.SelectedIndexChanged += (s, e) => controller.OnDataSetSelectedIndexChanged();
            _RangeButton.Click += (s, e) => controller.OnRangeButtonClick();
            _Ok.Click += (s, e) => controller.OnOkClick();
        }

        public string Title { get { return Text; } set { Text = value; } }
        public string DataSetLabel { get { return _DataSetLabel.Text; } set { _DataSetLabel.Text = value; } }
        public string ParameterLabel { get { return _ParameterLabel.Text; } set { _ParameterLabel.Text = value; } }
        public string ExpressionLabel { get { return _ExpressionLabel.Text; } set { _ExpressionLabel.Text = value; } }
        public string CoordinatesLabel { get { return _CoordinatesLabel.Text; } set { _CoordinatesLabel.Text = value; } }
        public string OkButton { get { return _Ok.Text; } set { _Ok.Text = value; } }
        public string CancelButtonText { get { return _Cancel.Text; } set { _Cancel.Text = value; } }
        public Icon FormIcon { get { return Icon; } set { Icon = value; } }

        public string[] DataSet
        {
            get { return _DataSet.Items.Cast<string>().ToArray(); }
            set
            {
                _DataSet.Items.Clear();
                _DataSet.Items.AddRange(value);
            }
        }

        /// <summary>
        /// An index past the end becomes −1: with 2 data sets, 2 gives −1, meaning no selection.
        /// </summary>
        public int DataSetSelected { get { return _DataSet.SelectedIndex; } set { _DataSet.SelectedIndex = value < _DataSet.Items.Count ? value : -1; } }
        public bool DataSetEnabled { get { return _DataSet.Enabled; } set { _DataSet.Enabled = value; } }
        /// <summary>
        /// SelectRange, SelectRangeText and Range all read and write the same range text box, so a
        /// value written through one is read back through the others.
        /// </summary>
        public string SelectRange { get { return _Range.Text; } set { _Range.Text = value; } }
        public string SelectRangeText { get { return _Range.Text; } set { _Range.Text = value; } }
        public string InterpolationText { get { return _Text.Text; } set { _Text.Text = value; } }
        public string Expression { get { return _Expression.Text; } set { _Expression.Text = value; } }
        public string Range { get { return _Range.Text; } set { _Range.Text = value; } }

        /// <summary>
        /// Same pattern as DataSet: reading copies the items as strings, and writing replaces them
        /// and clears the selection.
        /// </summary>
        public string[] ParamSet
        {
            get { return _ParamSet.Items.Cast<string>().ToArray(); }
            set
            {
                _ParamSet.Items.Clear();
                _ParamSet.Items.AddRange(value);
            }
        }

        /// <summary>
        /// Same guard as DataSetSelected; the parameter list has no change handler, so setting it
        /// notifies no one.
        /// </summary>
        public int ParamSetSelected { get { return _ParamSet.SelectedIndex; } set { _ParamSet.SelectedIndex = value < _ParamSet.Items.Count ? value : -1; } }
        public bool ParamSetEnabled { get { return _ParamSet.Enabled; } set { _ParamSet.Enabled = value; } }
        /// <summary>
        /// Not bound to any control; it holds whatever value was last assigned.
        /// </summary>
        public string CurrentDataSet { get; set; }
        public bool IncludeHeader { get { return _IncludeHeader.Checked; } set { _IncludeHeader.Checked = value; } }
        public string IncludeHeaderCheckboxText { get { return _IncludeHeader.Text; } set { _IncludeHeader.Text = value; } }
    }
}
