using System;
using System.Collections.Generic;

namespace Rennetor.LiveLink.ApplicationsLaunching.Interfaces
{
    /// <summary>
    /// The interface for the connect to server dialog window
    /// </summary>
    public interface IModelConnectView
    {
        /// <summary>
        /// The encryption label text
        /// </summary>
        string EncryptionLabel
        {
            get;
            set;
        }

        /// <summary>
        /// The encryption setting. True means use encryption
        /// </summary>
        bool Encryption
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the error message for format errors
        /// The port must be an integer between 0 and 65535
        /// </summary>
        Func<string, string> GetPortNumberFormatErrorMessage
        {
            // Takes the port text and returns an error message, or an empty string when the port
            // is valid.
            get;
            set;
        }

        /// <summary>
        /// The password label text
        /// </summary>
        string PasswordLabel
        {
            get;
            set;
        }

        /// <summary>
        /// The port setting. Can be anything from using the default to
        /// a manually set port.
        /// </summary>
        string PortSetting
        {
            // Holds one of the entries from PortNumberSettings, such as the default or the manual
            // choice.
            get;
            set;
        }

        /// <summary>
        /// The server group title label text
        /// </summary>
        string ServerGroupLabel
        {
            get;
            set;
        }

        /// <summary>
        /// The user group title label text
        /// </summary>
        string UserGroupLabel
        {
            get;
            set;
        }

        /// <summary>
        /// The user name
        /// </summary>
        string UserName
        {
            get;
            set;
        }

        /// <summary>
        /// The port number drop down list
        /// </summary>
        IEnumerable<string> PortNumberSettings
        {
            get;
            set;
        }

        /// <summary>
        /// The currently selected port number
        /// </summary>
        string PortNumber
        {
            // Passed unchanged to the settings and the browser control on confirm.
            get;
            set;
        }

        /// <summary>
        /// Boolean expressing if the port number is enabled or not
        /// </summary>
        bool PortNumberEnabled
        {
            get;
            set;
        }

        /// <summary>
        /// The action to be performed when the selected port changes
        /// </summary>
        Action<string> OnPortSelectionChanged
        {
            // Receives the newly selected port setting text.
            get;
            set;
        }

        /// <summary>
        /// The title label text
        /// </summary>
        string TitleLabel
        {
            get;
            set;
        }

        /// <summary>
        /// The server label text
        /// </summary>
        string ServerLabel
        {
            get;
            set;
        }

        /// <summary>
        /// The port label text
        /// </summary>
        string PortLabel
        {
            get;
            set;
        }

        /// <summary>
        /// The username label text
        /// </summary>
        string UsernameLabel
        {
            get;
            set;
        }

        /// <summary>
        /// The password string
        /// </summary>
        string Password
        {
            // May hold the encrypted password loaded from settings; ModelConnect compares it with
            // the stored value to decide whether to encrypt.
            get;
            set;
        }

        /// <summary>
        /// The server string
        /// </summary>
        string Server
        {
            get;
            set;
        }

        /// <summary>
        /// The remember password flag where True means remember password
        /// </summary>
        bool RememberPassword
        {
            // Read on confirm to decide whether the credentials are saved or cleared.
            get;
            set;
        }
    }
}
