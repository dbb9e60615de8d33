/*
 * Runs the ribbon's connect-to-server command. Execute checks that a workbook is active, then
 * shows a ConnectDialog that reads its captions, port choices, stored credentials and validation
 * messages back from this object. The dialog's OnOK handler disconnects any existing session,
 * saves host and port, and connects. On success it stores or clears the remembered credentials and
 * refreshes the ribbon. The constructor builds the services once from the ribbon service builder,
 * and Execute disposes three of them when it finishes, so each instance serves a single Execute.
 */
using System;
using System.Collections.Generic;
using Rennetor.LiveLink.Excel.Core.Interfaces;
using Rennetor.LiveLink.Excel.Core.Util;
using ExcelAddIn1.Dialogs;
using RallaVik;
using Microsoft.Office.Interop.Excel;
using System.Diagnostics;
using Microsoft.Office.Tools;
using System.Linq;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    public class ModelConnect : ICommand
    {
        #region Module Variables

        private readonly IExcelActive _Active;
        private readonly IRibbonServiceBuilder _Builder;
        private IRennetorServerService _RennetorServerService;
        private IDialogService _Dialog;
        private IExcelUtil _ExcelUtil;
        private readonly IFileNameCommentResolver _FileNameCommentResolver;
        /// <summary>
        /// Created lazily by whichever of GetDefaultUser or GetPasswordForUserText runs first, then
        /// reused.
        /// </summary>
        private FileUserManager _fileUserManager;
        private readonly IExcelAddinGlobals _Globals;
        private readonly ILocalisationResolver _Localisation;
        private readonly IModelFileLockResolver _ModelFileLockResolver;
        private readonly IModelFileSelector _ModelFileSelector;
        private readonly IModelImageLoader _ModelImageLoader;
        private readonly IModelLoader _ModelLoader;
        private readonly IModelUtil _ModelUtil;
        private readonly IExcelRangeUtil _RangeUtil;
        private readonly ILiveLinkRibbon _Ribbon;
        private readonly IRennetorUserManager _RennetorUserManager;

        /// <summary>
        /// Localized labels for the two port options; both stay null until GetPortNumberSettings
        /// fills them.
        /// </summary>
        private string _defaultPortString;
        private string _manualPortString;

        private readonly IExcelAddinSettings _Settings;

        #endregion

        #region Singletons

        public string DefaultPortString
        {
            get
            {
                return this._defaultPortString;
            }
        }

        public string ManualPortString
        {
            get
            {
                return this._manualPortString;
            }
            set
            {
                this._manualPortString = value;
            }
        }

        #endregion

        #region Constructor
        /// <summary>
        /// A null builder, ribbon or globals throws ArgumentNullException. Apart from the settings
        /// and the user managers, every collaborator is created here by the builder.
        /// </summary>
        public ModelConnect(IRibbonServiceBuilder ribbonServiceBuilder, ILiveLinkRibbon ribbon, IExcelAddinGlobals globals, IExcelAddinSettings settings)
        {

            if (ribbonServiceBuilder == null)
            {
                throw new ArgumentNullException("ribbonServiceBuilder");
            }

            if (ribbon == null)
            {
                throw new ArgumentNullException("ribbon");
            }

            if (globals == null)
            {
                throw new ArgumentNullException("globals");
            }

            this._Builder = ribbonServiceBuilder;
            this._Ribbon = ribbon;
            this._Globals = globals;
            this._Settings = settings;

            this._RennetorUserManager = new RennetorUserManager();

            this._Localisation = this._Builder.CreateLocalisationResolver();
            this._RennetorServerService = this._Builder.CreateRennetorServerService();
            this._Dialog = this._Builder.CreateDialogService();
            this._ExcelUtil = this._Builder.CreateExcelUtil();
            this._Active = this._Builder.CreateExcelActive();
            this._RangeUtil = this._Builder.CreateExcelRangeUtil();
            this._ModelUtil = this._Builder.CreateModelUtility();
            this._FileNameCommentResolver = this._Builder.CreateFileNameCommentResolver();
            this._ModelFileSelector = this._Builder.CreateModelFileSelector();
            this._ModelFileLockResolver = this._Builder.CreateModelFileLockResolver();
            this._ModelLoader = this._Builder.CreateModelLoader(this._Ribbon);
            this._ModelImageLoader = this._Builder.CreateModelImageLoader();
        }

        #endregion

        #region Methods

        public void Execute()
        {
            try
            {
                Debug.WriteLine("model_connect_Click");

                // Make sure a WB is open before proceeding.
                var wb = this._Active.GetActiveWorkbook();
                // Without an active workbook the command shows a localized error and stops before
                // any dialog appears.
                if (wb == null)
                {
                    Debug.WriteLine("No workbook is open");

                    var message = this._Localisation.LocalizeError("A_Workbook_must_be_open_before_opening_a_RENNETOR_model");

                    this._Dialog.ShowErrorDialog(message);

                    return;
                }

                // The dialog receives this object so it can query the labels, port options,
                // credentials and port validation defined below.
                var connectDialog = new ConnectDialog(this);

                // Pass the on OK handler function to the dialog
                connectDialog.OnOK = () =>
                {

                    // Attempt to disconnect from a prior connection if this is a new login
                    if (this._Globals.IsConnected)
                    {
                        // Any existing session is disconnected before the new attempt, whether or
                        // not the new login succeeds.
                        this._RennetorServerService.Disconnect();
                    }

                    var vw = connectDialog as IModelConnectView;

                    // Save the settings
                    this._Settings.HostName = vw.Server;
                    // Host and port are written to the settings object here, but Save is only
                    // called after a successful connection.
                    this._Settings.Port = vw.PortNumber;
                    // End save the settings

                    var connected = false;

                    // The final Connect argument is true only when both the entered user name and
                    // password exactly equal the values currently held in settings.
                    if (this._Settings.Username == vw.UserName && this._Settings.Password == vw.Password)
                    {
                        // Int32.Parse throws FormatException for non-numeric text and
                        // OverflowException outside the Int32 range; the 0 to 65535 check is in
                        // GetPortNumberFormatErrorMessage.
                        connected = this._RennetorServerService.Connect(vw.Server, Int32.Parse(vw.PortNumber), vw.UserName, vw.Password, true);
                    }
                    else
                    {
                        connected = this._RennetorServerService.Connect(vw.Server, Int32.Parse(vw.PortNumber), vw.UserName, vw.Password, false);
                    }

                    // if login successful close the dialog and enable the controls
                    if (connected)
                    {
                        // Remember the setting of the global variable CONNECTED to the new server
                        this._Globals.IsConnected = true;

                        // On success the remember choice is stored. The credentials are then
                        // either kept or both cleared to empty strings.
                        this._Settings.RememberPassword = vw.RememberPassword;

                        if (vw.RememberPassword)
                        {
                            this._Settings.Username = vw.UserName;
                            // An entry equal to the stored password is left as it is, so a value
                            // already held in settings is not passed through Encrypt again. Any
                            // other entry is stored in its encrypted form.
                            if (this._Settings.Password != vw.Password)
                            {
                                var encr = new string(RallaVik.SecurityUtil.Encrypt(vw.Password.ToCharArray()));
                                this._Settings.Password = encr;
                            }
                        }
                        else
                        {
                            this._Settings.Username = string.Empty;
                            this._Settings.Password = string.Empty;
                        }

                        // Save runs only on success, so host and port changes from a failed
                        // attempt stay in the settings object without being saved by this method.
                        this._Settings.Save();

                        // Close the dialog window
                        connectDialog.Close();

                        // Enable the Close button and show the user name and server name in the backstage view
                        this._Ribbon.EnableCloseAndServerApplicationControls(true);
                        this._Ribbon.RefreshBackstageModelStatus();
                    }
                };

                // ShowDialog is modal, so the OnOK handler runs while the services disposed below
                // are still alive; they are released only after the dialog returns.
                connectDialog.ShowDialog();

            }

            catch (Exception ex)
            {
                this._Dialog.ShowErrorDialog(ex);
            }
            finally
            {
                // These three services are disposed and set to null after every Execute, and
                // nothing in this class creates them again.
                if (this._Dialog != null)
                {
                    this._Dialog.Dispose(); this._Dialog = null;
                }

                if (this._RennetorServerService != null)
                {
                    this._RennetorServerService.Dispose(); this._RennetorServerService = null;
                }

                if (this._ExcelUtil != null)
                {
                    this._ExcelUtil.Dispose(); this._ExcelUtil = null;
                }
            }

        }

        /// <summary>
        /// Each localized caption property returns an empty string when no localisation resolver is
        /// available.
        /// </summary>
        public string TitleText
        {
            get
            {
                if (this._Localisation != null)
                {
                    return this._Localisation.LocalizeAndCapitalize("Connect_to_server", false);
                }

                return string.Empty;
            }
        }

        public string ServerText
        {
            get
            {
                if (this._Localisation != null)
                {
                    return this._Localisation.LocalizeAndCapitalize("Server", false);
                }

                return string.Empty;
            }
        }

        public string PortText
        {
            get
            {
                if (this._Localisation != null)
                {
                    return this._Localisation.LocalizeAndCapitalize("Port", false);
                }

                return string.Empty;
            }
        }

        public string UserText
        {
            get
            {
                if (this._Localisation != null)
                {
                    return this._Localisation.LocalizeAndCapitalize("User", false);
                }

                return string.Empty;
            }
        }

        public string PasswordText
        {
            get
            {
                if (this._Localisation != null)
                {
                    return this._Localisation.LocalizeAndCapitalize("Password", false);
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Reflects the remember choice stored by the last successful connection.
        /// </summary>
        public bool RememberPassword
        {
            get
            {
                return this._Settings.RememberPassword;
            }
        }

        /// <summary>
        /// Returns the two port options, Default first and Manual second, and records their
        /// localized text in DefaultPortString and ManualPortString.
        /// </summary>
        public IEnumerable<string> GetPortNumberSettings()
        {
            this._defaultPortString = this._Localisation.Localize("Default");
            this.ManualPortString = this._Localisation.Localize("Manual");

            return new string[] { this.DefaultPortString, this.ManualPortString };
        }

        public string GetDefaultUser()
        {
            if (this._fileUserManager == null) { this._fileUserManager = new FileUserManager(); }
                
            return this._fileUserManager.DefaultUsername;
        }

        /// <summary>
        /// Returns the stored password text for username, or an empty string when that user has no
        /// entry.
        /// </summary>
        public string GetPasswordForUserText(string username)
        {

            if (this._fileUserManager == null) { this._fileUserManager = new FileUserManager(); }

            if (this._fileUserManager.UserToPassword.ContainsKey(username))
            {
                var userToPassword = this._fileUserManager.UserToPassword;
                return userToPassword[username];
            }

            return string.Empty;

        }

        public int GetAvailablePort()
        {
            return ServerLaunchUtil.GetNextAvailablePortNumber(2036);
        }

        /// <summary>
        /// Returns a localized message for an invalid port and an empty string for a valid one:
        /// "8080" passes, while "abc", "-1" and "70000" fail. When no localisation resolver exists,
        /// it returns an empty string for any input.
        /// </summary>
        public string GetPortNumberFormatErrorMessage(string portStr)
        {
            if (this._Localisation != null)
            {
                int parsedPort;
                if (!int.TryParse(portStr, out parsedPort) || parsedPort < 0 || parsedPort > 65535)
                {
                    return this._Localisation.LocalizeError("The_port_must_be_an_integer_between_0_and_65535");
                }
            }

            return string.Empty;

        }
        #region IConnectView members
        /// <summary>
        /// These view members pass stored settings through unchanged. Password holds whatever
        /// Execute last saved, which after a remembered login is the encrypted form.
        /// </summary>
        public string PortNumber
        {
            get
            {
                return this._Settings.Port;
            }
        }
        public string HostName
        {
            get
            {
                return this._Settings.HostName;
            }
        }
        public string Username
        {
            get
            {
                return this._Settings.Username;
            }
        }
        public string Password
        {
            get
            {
                return this._Settings.Password;
            }
        }
        #endregion
        #endregion

    }
}
