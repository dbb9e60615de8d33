using System.Drawing;
using System.Windows.Forms;
using Rennetor.LiveLink.Excel.Core.Interfaces;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    /// <summary>
    /// The progress dialog of the server start: a label and a bar that follows the service's
    /// progress until the dialog goes.
    /// </summary>
    public class ProgressDialogForm : Form, IProgressDialogView
    {
        private readonly Label _Label = new Label { AutoSize = true };
        private readonly ProgressBar _Bar = new ProgressBar { Width = 300, Minimum = 0, Maximum = 100, Name = "progress" };

        public ProgressDialogForm(IRennetorServerService serverService)
        {
            var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, AutoSize = true };
            panel.Controls.AddRange(new Control[] { _Label, _Bar });
            Controls.Add(panel);
            AutoSize = true;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            var controller = new ProgressDialogController(this, serverService);
            Disposed += (s, e) => controller.DeregisterEvents();
        }

        public string Title { get { return Text; } set { Text = value; } }
        public Icon FormIcon { get { return Icon; } set { Icon = value; } }
        public string LabelText { get { return _Label.Text; } set { _Label.Text = value; } }

        /// <summary>
        /// Set while the start keeps the thread busy, so the dialog is painted at once.
        /// </summary>
        public int ProgressBarValue
        {
            get { return _Bar.Value; }
            set
            {
                _Bar.Value = value;
                Refresh();
            }
        }
    }
}
