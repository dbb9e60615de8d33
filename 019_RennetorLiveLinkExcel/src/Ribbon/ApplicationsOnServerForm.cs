using System;
using System.Linq;
using System.Windows.Forms;
using ExcelAddIn1.Interfaces;
using Rennetor.LiveLink.Excel.Core.Interfaces;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    /// <summary>
    /// Lists the models on the server; OK runs OnOK with the chosen ones.
    /// </summary>
    public class ApplicationsOnServerForm : HelpBaseForm, IModelApplicationsOnServerView
    {
        private readonly Label _ModelListLabel = new Label { AutoSize = true };
        private readonly ListBox _Models = new ListBox { Width = 300, Height = 200, Name = "models" };
        private readonly Button _Ok = new Button { DialogResult = DialogResult.OK, Name = "ok" };
        private readonly Button _Cancel = new Button { DialogResult = DialogResult.Cancel, Name = "cancel" };

        public ApplicationsOnServerForm(ICommand command, string topicMarker) : base(topicMarker)
        {
            var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown };
            panel.Controls.AddRange(new Control[] { _ModelListLabel, _Models, _Ok, _Cancel });
            Controls.Add(panel);
            AutoSize = true;
            AcceptButton = _Ok;
            CancelButton = _Cancel;
            _Ok.Click += (s, e) => OnOK?.Invoke();
        }

        public string[] GetSelectedApplications()
        {
            return _Models.SelectedItems.Cast<string>().ToArray();
        }

        public string[] AvailableModels
        {
            get { return _Models.Items.Cast<string>().ToArray(); }
            set
            {
                _Models.Items.Clear();
                _Models.Items.AddRange(value);
            }
        }

        public string TitleLabel
        {
            get { return Text; }
            set { Text = value; }
        }

        public string OkText
        {
            get { return _Ok.Text; }
            set { _Ok.Text = value; }
        }

        public string CancelText
        {
            get { return _Cancel.Text; }
            set { _Cancel.Text = value; }
        }

        public string ModelListLabel
        {
            get { return _ModelListLabel.Text; }
            set { _ModelListLabel.Text = value; }
        }

        public Action OnOK { get; set; }

        public bool IsMultiSelect
        {
            get { return _Models.SelectionMode == SelectionMode.MultiExtended; }
            set { _Models.SelectionMode = value ? SelectionMode.MultiExtended : SelectionMode.One; }
        }
    }
}
