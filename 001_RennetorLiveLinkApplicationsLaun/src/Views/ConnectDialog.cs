using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Rennetor.LiveLink.ApplicationsLaunching.Controllers;
using Rennetor.LiveLink.ApplicationsLaunching.Interfaces;
using Rennetor.LiveLink.ApplicationsLaunching.UICommands;

namespace Rennetor.LiveLink.ApplicationsLaunching.Views
{
    /// <summary>
    /// The connect dialog: server and port, user name and password, encryption. Its controller
    /// fills it from the command; OK runs OnOK once the server is given and the port is accepted.
    /// </summary>
    public class ConnectDialog : Form, IModelConnectView
    {
        private readonly ModelConnect _command;
        private readonly GroupBox _serverGroup = new GroupBox { Location = new Point(12, 12), Size = new Size(360, 110) };
        private readonly Label _serverLabel = new Label { Location = new Point(10, 24), AutoSize = true };
        private readonly TextBox _serverBox = new TextBox { Name = "serverBox", Location = new Point(110, 21), Width = 236 };
        private readonly Label _portLabel = new Label { Location = new Point(10, 54), AutoSize = true };
        private readonly ComboBox _portSettingBox = new ComboBox { Name = "portSettingBox", Location = new Point(110, 51), Width = 110, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly TextBox _portNumberBox = new TextBox { Name = "portNumberBox", Location = new Point(230, 51), Width = 116 };
        private readonly CheckBox _encryptionBox = new CheckBox { Name = "encryptionBox", Location = new Point(110, 80), AutoSize = true };
        private readonly GroupBox _userGroup = new GroupBox { Location = new Point(12, 130), Size = new Size(360, 110) };
        private readonly Label _usernameLabel = new Label { Location = new Point(10, 24), AutoSize = true };
        private readonly TextBox _userNameBox = new TextBox { Name = "userNameBox", Location = new Point(110, 21), Width = 236 };
        private readonly Label _passwordLabel = new Label { Location = new Point(10, 54), AutoSize = true };
        private readonly TextBox _passwordBox = new TextBox { Name = "passwordBox", Location = new Point(110, 51), Width = 236, PasswordChar = '*' };
        private readonly CheckBox _rememberBox = new CheckBox { Name = "rememberBox", Location = new Point(110, 80), AutoSize = true };
        private readonly Button _okButton = new Button { Name = "okButton", Location = new Point(216, 250) };
        private readonly Button _cancelButton = new Button { Name = "cancelButton", Location = new Point(297, 250), DialogResult = DialogResult.Cancel };

        public ConnectDialog(ModelConnect command)
        {
            _command = command;
            _serverGroup.Controls.AddRange(new Control[] { _serverLabel, _serverBox, _portLabel, _portSettingBox, _portNumberBox, _encryptionBox });
            _userGroup.Controls.AddRange(new Control[] { _usernameLabel, _userNameBox, _passwordLabel, _passwordBox, _rememberBox });
            Controls.AddRange(new Control[] { _serverGroup, _userGroup, _okButton, _cancelButton });

            var localization = command.Localization;
            _rememberBox.Text = localization != null ? localization.Localize("Remember_username_and_password") : string.Empty;
            _okButton.Text = localization != null ? localization.Localize("OK") : "OK";
            _cancelButton.Text = localization != null ? localization.Localize("Cancel") : "Cancel";

            _serverBox.TextChanged += (s, e) => _okButton.Enabled = !string.IsNullOrWhiteSpace(Server);
            _portSettingBox.SelectedIndexChanged += (s, e) => OnPortSelectionChanged?.Invoke(PortSetting);
            _okButton.Click += OkButton_Click;

            AcceptButton = _okButton;
            CancelButton = _cancelButton;
            ClientSize = new Size(384, 285);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;

            new ModelConnectController(this, command);
            _okButton.Enabled = !string.IsNullOrWhiteSpace(Server);
        }

        /// <summary>
        /// Run on OK instead of closing with DialogResult.OK; it closes the dialog itself.
        /// </summary>
        public Action OnOK { get; set; }

        private void OkButton_Click(object sender, EventArgs e)
        {
            string portError = GetPortNumberFormatErrorMessage != null ? GetPortNumberFormatErrorMessage(PortNumber) : string.Empty;
            if (!string.IsNullOrEmpty(portError))
            {
                _command.DialogService.CreateRennetorErrorDialog(portError);
                return;
            }

            if (OnOK != null)
            {
                OnOK();
            }
            else
            {
                DialogResult = DialogResult.OK;
            }
        }

        public string TitleLabel { get { return Text; } set { Text = value; } }
        public string ServerGroupLabel { get { return _serverGroup.Text; } set { _serverGroup.Text = value; } }
        public string ServerLabel { get { return _serverLabel.Text; } set { _serverLabel.Text = value; } }
        public string PortLabel { get { return _portLabel.Text; } set { _portLabel.Text = value; } }
        public string EncryptionLabel { get { return _encryptionBox.Text; } set { _encryptionBox.Text = value; } }
        public string UserGroupLabel { get { return _userGroup.Text; } set { _userGroup.Text = value; } }
        public string UsernameLabel { get { return _usernameLabel.Text; } set { _usernameLabel.Text = value; } }
        public string PasswordLabel { get { return _passwordLabel.Text; } set { _passwordLabel.Text = value; } }

        public string Server { get { return _serverBox.Text; } set { _serverBox.Text = value; } }
        public string PortNumber { get { return _portNumberBox.Text; } set { _portNumberBox.Text = value; } }
        public bool PortNumberEnabled { get { return _portNumberBox.Enabled; } set { _portNumberBox.Enabled = value; } }
        public bool Encryption { get { return _encryptionBox.Checked; } set { _encryptionBox.Checked = value; } }
        public string UserName { get { return _userNameBox.Text; } set { _userNameBox.Text = value; } }
        public string Password { get { return _passwordBox.Text; } set { _passwordBox.Text = value; } }
        public bool RememberPassword { get { return _rememberBox.Checked; } set { _rememberBox.Checked = value; } }

        public IEnumerable<string> PortNumberSettings
        {
            get { return _portSettingBox.Items.Cast<string>().ToList(); }
            set
            {
                _portSettingBox.Items.Clear();
                _portSettingBox.Items.AddRange(value.ToArray<object>());
            }
        }

        public string PortSetting
        {
            get { return _portSettingBox.SelectedItem as string; }
            set { _portSettingBox.SelectedItem = value; }
        }

        public Action<string> OnPortSelectionChanged { get; set; }

        public Func<string, string> GetPortNumberFormatErrorMessage { get; set; }
    }
}
