/*
 * Builds a Windows Forms connect dialog whose text and port choices come from the ModelConnect
 * command and whose starting values come from the saved add-in settings, falling back to command
 * defaults. Choosing a port setting other than the manual one disables the port box and fills it
 * with a free port from the command. OK first validates the port text through the command's check
 * and only then calls OnOK. The OK button sets no DialogResult, so the dialog stays open until
 * that callback closes it, and the properties map the view interface straight onto the controls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    /// <summary>
    /// Asks for the server, its port (the default one or another) and the user; OK runs OnOK,
    /// which closes the dialog once connected. Filled from the saved settings and the users file.
    /// </summary>
    public class ConnectDialog : HelpBaseForm, IModelConnectView
    {
        private readonly Label _ServerLabel = new Label { AutoSize = true };
        private readonly TextBox _Server = new TextBox { Width = 200, Name = "server" };
        private readonly Label _PortLabel = new Label { AutoSize = true };
        private readonly ComboBox _PortSetting = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Name = "portsetting" };
        private readonly TextBox _Port = new TextBox { Width = 80, Name = "port" };
        private readonly Label _UserLabel = new Label { AutoSize = true };
        private readonly TextBox _User = new TextBox { Width = 200, Name = "user" };
        private readonly Label _PasswordLabel = new Label { AutoSize = true };
        private readonly TextBox _Password = new TextBox { Width = 200, UseSystemPasswordChar = true, Name = "password" };
        private readonly CheckBox _Remember = new CheckBox { AutoSize = true, Name = "remember" };
        private readonly Button _Ok = new Button { Text = "OK", Name = "ok" };
        /// <summary>
        /// Cancel sets DialogResult.Cancel and is the form's CancelButton, so Escape also closes
        /// the dialog.
        /// </summary>
        private readonly Button _Cancel = new Button { DialogResult = DialogResult.Cancel, Name = "cancel" };

        public ConnectDialog(ModelConnect command) : base("llexcelribbon_connect")
        {
            var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown };
            panel.Controls.AddRange(new Control[] { _ServerLabel, _Server, _PortLabel, _PortSetting, _Port, _UserLabel, _User, _PasswordLabel, _Password, _Remember, _Ok, _Cancel });
            Controls.Add(panel);
            AutoSize = true;
            AcceptButton = _Ok;
            CancelButton = _Cancel;

            // A fresh settings object supplies the saved host, port, user and password.
            var settings = new ExcelAddinSettings();
            TitleLabel = command.TitleText;
            ServerLabel = command.ServerText;
            PortLabel = command.PortText;
            UsernameLabel = command.UserText;
            PasswordLabel = command.PasswordText;
            _Remember.Text = "Remember password";
            GetPortNumberFormatErrorMessage = command.GetPortNumberFormatErrorMessage;
            // The choices must be loaded before PortSetting is assigned below, or the ComboBox has
            // no such item to select.
            PortNumberSettings = command.GetPortNumberSettings();
            // Hooked up before PortSetting is set so that the initial selection already runs it.
            // Example: selecting any entry other than ManualPortString disables the port box and
            // replaces its text with GetAvailablePort().
            OnPortSelectionChanged = selection =>
            {
                PortNumberEnabled = selection == command.ManualPortString;
                if (!PortNumberEnabled)
                {
                    PortNumber = command.GetAvailablePort().ToString();
                }
            };
            _PortSetting.SelectedIndexChanged += (s, e) => OnPortSelectionChanged(PortSetting);

            // Each field takes the saved value unless that value is null or empty; the server then
            // defaults to localhost.
            Server = string.IsNullOrEmpty(settings.HostName) ? "localhost" : settings.HostName;
            PortSetting = command.ManualPortString;
            PortNumber = string.IsNullOrEmpty(settings.Port) ? command.GetAvailablePort().ToString() : settings.Port;
            // UserName is set before Password because the fallback password is looked up for that
            // user.
            UserName = string.IsNullOrEmpty(settings.Username) ? command.GetDefaultUser() : settings.Username;
            Password = string.IsNullOrEmpty(settings.Password) ? command.GetPasswordForUserText(UserName) : settings.Password;
            RememberPassword = command.RememberPassword;

            _Ok.Click += (s, e) =>
            {
                // A null or empty message means the port text is acceptable; otherwise the error
                // is shown and OnOK is not called.
                var error = GetPortNumberFormatErrorMessage(PortNumber);
                if (!string.IsNullOrEmpty(error))
                {
                    MessageBox.Show(this, error, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                // Does nothing if no handler has been assigned.
                OnOK?.Invoke();
            };
        }

        /// <summary>
        /// Connects; the command closes the dialog when it succeeds.
        /// </summary>
        public Action OnOK { get; set; }

        public Func<string, string> GetPortNumberFormatErrorMessage { get; set; }
        public string PasswordLabel { get { return _PasswordLabel.Text; } set { _PasswordLabel.Text = value; } }
        public string ServerGroupLabel { get; set; }
        public string UserGroupLabel { get; set; }
        public string UserName { get { return _User.Text; } set { _User.Text = value; } }

        /// <summary>
        /// Setting replaces all choices; reading returns a copy, so changing the result does not
        /// change the list.
        /// </summary>
        public IEnumerable<string> PortNumberSettings
        {
            get { return _PortSetting.Items.Cast<string>().ToArray(); }
            set
            {
                _PortSetting.Items.Clear();
                _PortSetting.Items.AddRange(value.Cast<object>().ToArray());
            }
        }

        public string PortNumber { get { return _Port.Text; } set { _Port.Text = value; } }
        public bool PortNumberEnabled { get { return _Port.Enabled; } set { _Port.Enabled = value; } }
        public Action<string> OnPortSelectionChanged { get; set; }
        public string TitleLabel { get { return Text; } set { Text = value; } }
        public string ServerLabel { get { return _ServerLabel.Text; } set { _ServerLabel.Text = value; } }
        public string PortLabel { get { return _PortLabel.Text; } set { _PortLabel.Text = value; } }
        public string UsernameLabel { get { return _UserLabel.Text; } set { _UserLabel.Text = value; } }
        public string Password { get { return _Password.Text; } set { _Password.Text = value; } }
        public string Server { get { return _Server.Text; } set { _Server.Text = value; } }
        public bool RememberPassword { get { return _Remember.Checked; } set { _Remember.Checked = value; } }
        /// <summary>
        /// Null when nothing is selected.
        /// </summary>
        public string PortSetting { get { return (string)_PortSetting.SelectedItem; } set { _PortSetting.SelectedItem = value; } }
    }
}
