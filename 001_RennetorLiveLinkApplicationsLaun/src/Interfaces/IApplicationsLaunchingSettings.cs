namespace Rennetor.LiveLink.ApplicationsLaunching.Interfaces
{
    /// <summary>
    /// The application launching settings interface
    /// contains the server and port, and the flag to use encrypted
    /// communication or not
    /// </summary>
    public interface IApplicationsLaunchingSettings
    {
        /// <summary>
        /// A flag to use encrypted communication or not
        /// </summary>
        bool Encryption
        {
            get;
            set;
        }

        /// <summary>
        /// A flag to remember the password or not
        /// </summary>
        bool RememberPassword
        {
            // When false, ModelConnect stores empty User and Password on confirm.
            get;
            set;
        }

        /// <summary>
        /// The server
        /// </summary>
        string Server
        {
            get;
            set;
        }

        /// <summary>
        /// The port
        /// </summary>
        string Port
        {
            // Held as text, as the connect view returns it.
            get;
            set;
        }

        /// <summary>
        /// The user
        /// </summary>
        string User
        {
            get;
            set;
        }

        /// <summary>
        /// The password
        /// </summary>
        string Password
        {
            // Holds the encrypted form written by ModelConnect, or an empty string when
            // credentials are not remembered.
            get;
            set;
        }

        /// <summary>
        /// Saves the settings to the application settings file
        /// </summary>
        void Save();
    }
}
