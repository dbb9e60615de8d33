/*
 * Fills a connection view from a ModelConnect command when the controller is constructed, then
 * keeps the port field in step with the port option. The command has to be a ModelConnect, because
 * Bind and PortSelectionChanged cast it and read its texts, its stored settings and its port
 * option strings. A null view or command is rejected before any binding.
 */
using System;
using Rennetor.LiveLink.ApplicationsLaunching.Interfaces;
using Rennetor.LiveLink.ApplicationsLaunching.UICommands;

namespace Rennetor.LiveLink.ApplicationsLaunching.Controllers
{
    public class ModelConnectController
    {
        private readonly ICommand _command;
        private readonly IModelConnectView _view;

        public ModelConnectController(IModelConnectView connectView, ICommand command)
        {
            if (connectView == null)
            {
                throw new ArgumentNullException("connectView");
            }

            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            _view = connectView;
            _command = command;
            Bind();
        }

        private void Bind()
        {
            var cmd = _command as UICommands.ModelConnect;

            // Field labels get a trailing colon, while group labels reuse the same text without
            // one.
            _view.TitleLabel = cmd.TitleText;
            _view.ServerLabel = cmd.ServerText + ":";
            _view.ServerGroupLabel = cmd.ServerText;
            _view.PortLabel = cmd.PortText + ":";
            _view.UsernameLabel = cmd.UserText + ":";
            _view.UserGroupLabel = cmd.UserText; 
            _view.PasswordLabel = cmd.PasswordText + ":";
            _view.EncryptionLabel = cmd.EncryptionText;

            _view.Encryption = cmd.ApplicationsLaunchingSettings.Encryption;
            _view.RememberPassword = cmd.ApplicationsLaunchingSettings.RememberPassword;

            // The stored user name and password are copied in only when the command reports
            // remember-password. Otherwise the view keeps its own values.
            if (cmd.RememberPassword)
            {
                _view.UserName = cmd.ApplicationsLaunchingSettings.User;
                _view.Password = cmd.ApplicationsLaunchingSettings.Password;
            }

            _view.PortNumberSettings = cmd.GetPortNumberSettings();
            // A blank stored server leaves the view's server value untouched.
            if (!string.IsNullOrWhiteSpace(cmd.ApplicationsLaunchingSettings.Server))
            {
                _view.Server = cmd.ApplicationsLaunchingSettings.Server;
            }

            // From here on, port option changes in the view call PortSelectionChanged.
            _view.OnPortSelectionChanged = (PortSelectionChanged);
            _view.GetPortNumberFormatErrorMessage = cmd.GetPortNumberFormatErrorMessage;

            // An empty or "2036" stored port selects the default option. For example, a stored
            // "8080" selects the manual option and shows 8080.
            if (string.IsNullOrWhiteSpace(cmd.ApplicationsLaunchingSettings.Port) || cmd.ApplicationsLaunchingSettings.Port == "2036")
            {
                _view.PortNumber = "2036";
                _view.PortSetting = cmd.DefaultPortString;
            }
            else
            {
                _view.PortSetting = cmd.ManualPortString;
                _view.PortNumber = cmd.ApplicationsLaunchingSettings.Port;
            }
        }

        /// <summary>
        /// The default option disables the port field and resets it to 2036. The manual option
        /// enables the field and keeps the current number. Any other string changes nothing.
        /// </summary>
        public void PortSelectionChanged(string portSettings)
        {
            var cmd = _command as UICommands.ModelConnect;

            if (portSettings == cmd.DefaultPortString)
            {
                _view.PortNumberEnabled = false;
                _view.PortNumber = "2036";
            }
            else if(portSettings == cmd.ManualPortString)
            {
                _view.PortNumberEnabled = true;
            }
        }
    }
}
