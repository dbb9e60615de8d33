using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Rennetor.LiveLink.ApplicationsLaunching.Interfaces;

namespace Rennetor.LiveLink.ApplicationsLaunching.Views
{
    /// <summary>
    /// The error dialog of the dialog service: a message, parts of which may be links that open
    /// in the user's browser, and an OK button.
    /// </summary>
    public class ErrorDialog : Form, IErrorDialog
    {
        private readonly LinkLabel _messageLabel;
        private readonly Button _okButton;

        public ErrorDialog()
        {
            _messageLabel = new LinkLabel
            {
                Name = "messageLabel",
                AutoSize = true,
                MaximumSize = new Size(460, 0),
                Margin = new Padding(12),
            };
            _messageLabel.LinkClicked += (s, e) => Process.Start((string)e.Link.LinkData);

            _okButton = new Button { Name = "okButton", Text = "OK", DialogResult = DialogResult.OK, Anchor = AnchorStyles.Right };

            var layout = new TableLayoutPanel { Dock = DockStyle.Fill, AutoSize = true, ColumnCount = 1 };
            layout.Controls.Add(_messageLabel);
            layout.Controls.Add(_okButton);

            Controls.Add(layout);
            AcceptButton = _okButton;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
        }

        public string Title
        {
            get { return Text; }
            set { Text = value; }
        }

        public string Message
        {
            get { return _messageLabel.Text; }
            set
            {
                _messageLabel.Text = value;
                // A link label makes its whole text a link unless told otherwise.
                _messageLabel.Links.Clear();
            }
        }

        public string OkButtonLabel
        {
            get { return _okButton.Text; }
            set { _okButton.Text = value; }
        }

        public void MarkTextAsLink(string text, string linkUrl)
        {
            int start = Message.IndexOf(text);
            if (start >= 0)
            {
                _messageLabel.Links.Add(start, text.Length, linkUrl);
            }
        }
    }
}
