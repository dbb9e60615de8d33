/*
 * Builds a dialog for choosing a result table and lays its controls out top to bottom in one flow
 * panel. The form is a passive view: TablesController receives it through ITablesView and fills
 * the texts, icon, table list and size through the properties below. The controller also reacts to
 * the selection, OK and Load events. Each property only reads or writes the matching control or
 * form property.
 */
using System.Drawing;
using System.Windows.Forms;
using Rennetor.LiveLink.Excel.Core.Interfaces;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    /// <summary>
    /// Chooses a result table and shows its size.
    /// </summary>
    public class TablesForm : HelpBaseForm, ITablesView
    {
        private readonly TablesController _Controller;
        private readonly Label _TableLabel = new Label { AutoSize = true };
        /// <summary>
        /// DropDownList limits the choice to the listed names, so typing is not possible.
        /// </summary>
        private readonly ComboBox _TableNames = new ComboBox { Width = 300, DropDownStyle = ComboBoxStyle.DropDownList, Name = "tables" };
        private readonly Label _SizeLabel = new Label { AutoSize = true };
        private readonly Label _TableSize = new Label { AutoSize = true };
        /// <summary>
        /// Setting DialogResult makes a click close a modal showing with OK, and the Click handler
        /// wired below still runs before the dialog returns.
        /// </summary>
        private readonly Button _Ok = new Button { DialogResult = DialogResult.OK, Name = "ok" };
        private readonly Button _Cancel = new Button { DialogResult = DialogResult.Cancel, Name = "cancel" };

        public TablesForm(ICommand command) : base("llexcelribbon_tables")
        {
            var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown };
            panel.Controls.AddRange(new Control[] { _TableLabel, _TableNames, _SizeLabel, _TableSize, _Ok, _Cancel });
            Controls.Add(panel);
            AutoSize = true;
            AcceptButton = _Ok;
            CancelButton = _Cancel;
            _Controller = new TablesController(this, command);
            // Bind runs before the handlers are attached, so list and selection changes it makes
            // do not call back into the controller.
            _Controller.Bind();
            _TableNames.SelectedIndexChanged += (s, e) => _Controller.OnTableNamesSelectedIndexChanged();
            _Ok.Click += (s, e) => _Controller.OnOkClick();
            Load += (s, e) => _Controller.SetLocation();
        }

        public string FormText { get { return Text; } set { Text = value; } }
        public string TableLabel { get { return _TableLabel.Text; } set { _TableLabel.Text = value; } }
        public string SizeLabel { get { return _SizeLabel.Text; } set { _SizeLabel.Text = value; } }
        public string OkButton { get { return _Ok.Text; } set { _Ok.Text = value; } }
        public string CancelButtonText { get { return _Cancel.Text; } set { _Cancel.Text = value; } }
        public Icon FormIcon { get { return Icon; } set { Icon = value; } }
        public Point FormLocation { get { return Location; } set { Location = value; } }

        public string[] TableNames
        {
            // The items are copied into a new array on each read; the setter only ever adds
            // strings, so the Cast succeeds.
            get { return System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Cast<string>(_TableNames.Items)); }
            set
            {
                // Clearing first replaces the whole list rather than appending to it.
                _TableNames.Items.Clear();
                _TableNames.Items.AddRange(value);
            }
        }

        public int TableNamesSelected { get { return _TableNames.SelectedIndex; } set { _TableNames.SelectedIndex = value; } }
        public string TableSize { get { return _TableSize.Text; } set { _TableSize.Text = value; } }
    }
}
