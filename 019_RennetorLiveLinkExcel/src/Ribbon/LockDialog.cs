/*
 * Builds the locked-file question form in code: a picture, a message and three buttons, stacked
 * top-down in one flow panel. A LockDialogController receives this view and the command. Each
 * button click first records its LockResponse in LockDialogResult and then calls the matching
 * controller handler. The view properties mostly pass straight through to the form's caption and
 * icon and to the controls' Text and Image.
 */
using System.Drawing;
using System.Windows.Forms;
using Rennetor.LiveLink.Excel.Core.Interfaces;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    /// <summary>
    /// The locked-file question: open read-only, reset the lock and open, or cancel.
    /// </summary>
    public class LockDialog : HelpBaseForm, ILockDialogView
    {
        private readonly PictureBox _Picture = new PictureBox { Width = 32, Height = 32 };
        private readonly Label _Message = new Label { AutoSize = true };
        /// <summary>
        /// Each button also has a DialogResult, so clicking it closes the modal dialog. The choice
        /// the caller cares about is carried in LockDialogResult, not in these OK/Retry/Cancel
        /// values.
        /// </summary>
        private readonly Button _ReadOnly = new Button { AutoSize = true, DialogResult = DialogResult.OK, Name = "readonly" };
        private readonly Button _Reset = new Button { AutoSize = true, DialogResult = DialogResult.Retry, Name = "reset" };
        private readonly Button _Cancel = new Button { AutoSize = true, DialogResult = DialogResult.Cancel, Name = "cancel" };

        public LockDialog(ICommand command) : base("llexcelribbon_lock")
        {
            var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown };
            panel.Controls.AddRange(new Control[] { _Picture, _Message, _ReadOnly, _Reset, _Cancel });
            Controls.Add(panel);
            AutoSize = true;
            // CancelButton makes Escape click _Cancel, so the Cancel handler below runs and sets
            // LockDialogResult to Cancel.
            CancelButton = _Cancel;
            // The controller is built once the controls are in place. The click handlers below
            // capture it.
            var controller = new LockDialogController(this, command);
            // The response is stored before the controller handler runs, so the handler can
            // already read the user's choice.
            _ReadOnly.Click += (s, e) => { LockDialogResult = LockResponse.OpenReadOnly; controller.OnReadOnlyButtonClick(); };
            _Reset.Click += (s, e) => { LockDialogResult = LockResponse.ResetLock; controller.OnResetOpenButtonClick(); };
            _Cancel.Click += (s, e) => { LockDialogResult = LockResponse.Cancel; controller.OnCancelButtonClick(); };
        }

        /// <summary>
        /// User and Time are plain stored values here; no control shows them directly.
        /// </summary>
        public string User { get; set; }
        public string Time { get; set; }
        public Icon FormIcon { get { return Icon; } set { Icon = value; } }
        public Image PictureBoxImage { get { return _Picture.Image; } set { _Picture.Image = value; } }
        public LockType LockType { get; set; }
        public string Title { get { return Text; } set { Text = value; } }
        public string MessageLabel { get { return _Message.Text; } set { _Message.Text = value; } }
        public string OpenReadOnlyButton { get { return _ReadOnly.Text; } set { _ReadOnly.Text = value; } }
        public string ResetOpenButton { get { return _Reset.Text; } set { _Reset.Text = value; } }
        public string CancelButtonText { get { return _Cancel.Text; } set { _Cancel.Text = value; } }
        public LockResponse LockDialogResult { get; set; }
    }
}
