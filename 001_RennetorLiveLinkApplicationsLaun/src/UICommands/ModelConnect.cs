using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Windows.Forms;
using Rennetor.LiveLink.ApplicationsLaunching.Views;
using Rennetor.LiveLink.ApplicationsLaunching.Views.RennetorServer;
using Rennetor.LiveLink.ApplicationsLaunching.Interfaces;
using RallaVik;

namespace Rennetor.LiveLink.ApplicationsLaunching.UICommands
{
    /// <summary>
    /// A ICommand class for the Connect menu item
    /// to the currently running RENNETOR server which
    /// will show the connect dialog (IModelConnectView)
    /// and create a RennetorServerControlModel with the necessary
    /// information if the user presses the OK button
    /// </summary>
    public class ModelConnect : ICommand
    {
        /// <summary>
        /// Written only by GetPortNumberSettings, so DefaultPortString stays null until that method
        /// has run.
        /// </summary>
        private string _defaultPortString;
        private string _manualPortString;

        /// <summary>
        /// A IApplicationsLaunchingSettings object that includes all currently set
        /// properties for ApplicationsLaunching like server, port, etc
        /// </summary>
        public IApplicationsLaunchingSettings ApplicationsLaunchingSettings
        {
            get;
            set;
        }

        /// <summary>
        /// The ILocalization object to be sent to the ConnectDialog
        /// </summary>
        public ILocalization Localization
        {
            get
            {
                return _localization;
            }

            set
            {
                _localization = value;
            }
        } ILocalization _localization;

        /// <summary>
        /// The IDialogService object to be sent to the ConnectDialog
        /// </summary>
        public IDialogService DialogService
        {
            get
            {
                return _dialogService;
            }

            set
            {
                _dialogService = value;
            }
        } IDialogService _dialogService;

        /// <summary>
        /// The default port string
        /// </summary>
        public string DefaultPortString
        {
            get
            {
                return _defaultPortString;
            }
        }

        /// <summary>
        /// The manual port string
        /// </summary>
        public string ManualPortString
        {
            get
            {
                return _manualPortString;
            }

            set
            {
                _manualPortString = value;
            }
        }

        /// <summary>
        ///  Constructor for this ICommand
        /// </summary>
        public ModelConnect(IBuilder builder, IApplicationsLaunchingSettings settings)
        {
            // Localization and DialogService come from the builder once per command; later
            // property sets replace them for all following Execute calls.
            this.Localization = builder.CreateLocalization();
            this.DialogService = builder.CreateDialogService();
            this.ApplicationsLaunchingSettings = settings;
        }

        /// <summary>
        /// The owner of the connectDialog item
        /// </summary>
        public IWin32Window DialogOwner
        {
            get;
            set;
        }

        /// <summary>
        /// The action to perform when the Connect Dialog help button is pressed if not null.
        /// If it is null it will be disabled as well and will not show.
        /// </summary>
        public System.Action OnConnectHelpButtonClicked
        {
            get;
            set;
        }

        /// <summary>
        /// The browser control that the user can use to browse the server from.
        /// </summary>
        public RennetorServerControl BrowserControl
        {
            get;
            set;
        }

        /// <summary>
        /// Executes this command (show connect dialog and if not OK'd do nothing, if OK'd create a
        /// BrowserControl object which the user can use to browse the server with)
        /// </summary>
        public void Execute()
        {
            try
            {
                // The dialog takes this command as its source of label texts, port choices and
                // validation.
                ConnectDialog connectDialog = new ConnectDialog(this);

                // The help button is shown only when an action is set, so the dialog never raises
                // a click with nothing to run.
                if (OnConnectHelpButtonClicked != null)
                {
                    connectDialog.HelpButton = true;
                    connectDialog.HelpButtonClicked += (s, arg) => OnConnectHelpButtonClicked();
                }
                // Overriding OK behavior to create the BrowserControl instead of a
                // model before closing all dialogs
                connectDialog.OnOK = () =>
                {
                    // The dialog is read through IModelConnectView so the same fields are used for
                    // settings, credentials and the browser control.
                    IModelConnectView connectView = connectDialog;
                    // Updating the ApplicationsLaunchingSettings
                    ApplicationsLaunchingSettings.Server = connectView.Server;
                    // The port is kept as the string the view returns; nothing here parses it.
                    ApplicationsLaunchingSettings.Port = connectView.PortNumber;
                    ApplicationsLaunchingSettings.RememberPassword = connectView.RememberPassword;

                    // Empty strings, not null, are passed on when no user name or password is
                    // entered.
                    string userName = "";
                    string password = "";
                    // A password is taken only together with a user name; with a blank user name
                    // both stay empty.
                    if (!string.IsNullOrWhiteSpace(connectView.UserName))
                    {
                        userName = connectView.UserName;
                        if (!string.IsNullOrWhiteSpace(connectView.Password))
                        {
                            // A password equal to the stored one is taken to be the encrypted
                            // value loaded from settings and is kept as is; any other text is
                            // encrypted, so the stored password is never encrypted twice.
                            if (connectView.Password != ApplicationsLaunchingSettings.Password)
                            {
                                // only encrypt new passwords that was not encrypted already
                                password = new string(
                                    SecurityUtil.Encrypt(
                                    connectView.Password.ToCharArray()
                                    ));
                            } else
                            {
                                // do not encrypt already encrypted password - gets the encrypted password from settings
                                // as-is
                                password = connectView.Password;
                            }
                        }
                    }

                    // Remember Password 
                    if (connectView.RememberPassword)
                    {
                        // Credentials are stored only when the user asks for it; otherwise earlier
                        // saved values are cleared.
                        ApplicationsLaunchingSettings.User = userName;
                        ApplicationsLaunchingSettings.Password = password;
                    } else
                    {
                        ApplicationsLaunchingSettings.User = "";
                        ApplicationsLaunchingSettings.Password = "";
                    }

                    // Encryption
                    ApplicationsLaunchingSettings.Encryption = connectView.Encryption;
                    // Settings are saved before the browser control is built, so they persist even
                    // if that construction throws.
                    ApplicationsLaunchingSettings.Save();

                    // The control gets the credentials from this dialog even when they were not
                    // remembered in settings.
                    BrowserControl = new RennetorServerControl(
                        connectView.Server,
                        connectView.PortNumber,
                        ApplicationsLaunchingSettings.Encryption,
                        userName,
                        password,
                        ApplicationsLaunchingSettings.RememberPassword);

                    BrowserControl.Localization = Localization;
                    // The shared dialog service keeps its previous owner when this command has
                    // none.
                    if (DialogOwner != null)
                    {
                        DialogService.DialogOwner = DialogOwner;
                    }

                    BrowserControl.DialogService = DialogService;
                    // The dialog is closed only after BrowserControl is set; if anything above
                    // throws, the dialog stays open.
                    connectDialog.Close();
                };

                // With an owner the dialog is modal to that window; otherwise the active window is
                // used.
                if (DialogOwner != null)
                {
                    connectDialog.ShowDialog(DialogOwner);
                } else
                {
                    connectDialog.ShowDialog();
                }
            } catch (Exception ex)
            {
                // Failures are only traced, so callers cannot tell a failed connect from a
                // cancelled one except by BrowserControl.
                Trace.WriteLine(ex);
            }
        }

        #region Connect View

        /// <summary>
        /// The "connect to server" title.
        /// </summary>
        public string TitleText
        {
            get
            {
                // Without localization every label is empty rather than null.
                if (Localization != null)
                {
                    return Localization.LocalizeAndCapitalize("Connect_to_server");
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// The server label text.
        /// </summary>
        public string ServerText
        {
            get
            {
                if (Localization != null)
                {
                    return Localization.LocalizeAndCapitalize("Server");
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// The port label text.
        /// </summary>
        public string PortText
        {
            get
            {
                if (Localization != null)
                {
                    return Localization.LocalizeAndCapitalize("Port");
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// The user name label text.
        /// </summary>
        public string UserText
        {
            get
            {
                if (Localization != null)
                {
                    return Localization.LocalizeAndCapitalize("User");
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// The password label text.
        /// </summary>
        public string PasswordText
        {
            get
            {
                if (Localization != null)
                {
                    return Localization.LocalizeAndCapitalize("Password");
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// The encryption label text.
        /// </summary>
        public string EncryptionText
        {
            get
            {
                if (Localization != null)
                {
                    return Localization.LocalizeAndCapitalize("Encryption");
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// If Password should be remembered between sessions or not
        /// read from ApplicationsLaunchingSettings
        /// </summary>
        public bool RememberPassword
        {
            get
            {
                // Reads the settings on each call, so the dialog shows the last saved choice.
                return ApplicationsLaunchingSettings.RememberPassword;
            }
        }

        /// <summary>
        /// If encryption should be used or not read from ApplicationsLaunchingSettings
        /// </summary>
        public bool Encryption
        {
            get
            {
                return ApplicationsLaunchingSettings.Encryption;
            }
        }

        /// <summary>
        /// Get the different port settings (Manual and Default)
        /// </summary>
        /// <returns></returns>
        public IEnumerable<string> GetPortNumberSettings()
        {
            // Unlike the label properties, this has no null check on Localization.
            _defaultPortString = Localization.Localize("Default");
            ManualPortString = Localization.Localize("Manual");
            return new string[] { DefaultPortString, ManualPortString };
        }

        /// <summary>
        /// Fetches the next port number that is available
        /// </summary>
        /// <returns></returns>
        public int GetAvailablePort()
        {
            // Returns whatever port the helper finds from the given starting number.
            return ServerLaunchUtil.GetNextAvailablePortNumber(2036);
        }

        /// <summary>
        /// Get the error string if the port format is wrong
        /// The port must be an integer between 0 and 65535
        /// </summary>
        /// <param name="portStr"></param>
        /// <returns></returns>
        public string GetPortNumberFormatErrorMessage(string portStr)
        {
            if (Localization != null)
            {
                int port;
                // Text that does not parse, or lies outside 0 to 65535, gets the error; "-1" and
                // "65536" fail, "8080" passes.
                if (!Int32.TryParse(portStr, out port) || port < 0 || port > 65535)
                {
                    return Localization.LocalizeError("The_port_must_be_an_integer_between_0_and_65535");
                }
            }

            // An empty string means the port is accepted; with no localization every input is
            // accepted.
            return string.Empty;
        }

        #endregion Connect View
    }
}
