/*
 * Wraps the application's shared Properties.Settings.Default store as connection settings: server,
 * port, user, password and the encryption and remember-password flags. Every instance reads and
 * writes the same values, so a change made through one instance shows in all of them. The connect
 * commands built by ApplicationsUtil receive a new instance each time.
 */
using Rennetor.LiveLink.ApplicationsLaunching.Interfaces;

namespace Rennetor.LiveLink.ApplicationsLaunching
{
    public class ApplicationsLaunchingSettings : IApplicationsLaunchingSettings
    {
        public ApplicationsLaunchingSettings()
        {
        }

        public string Server
        {
            get { return Properties.Settings.Default.Server; }
            set { Properties.Settings.Default.Server = value; }
        }

        public string Port
        {
            get { return Properties.Settings.Default.Port; }
            set { Properties.Settings.Default.Port = value; }
        }

        public bool RememberPassword
        {
            get { return Properties.Settings.Default.RememberPassword; }
            set { Properties.Settings.Default.RememberPassword = value; }
        }

        public bool Encryption
        {
            get { return Properties.Settings.Default.Encryption; }
            set { Properties.Settings.Default.Encryption = value;  }
        }

        public string User
        {
            get { return Properties.Settings.Default.User; }
            set { Properties.Settings.Default.User = value; }
        }

        public string Password
        {
            get { return Properties.Settings.Default.Password; }
            set { Properties.Settings.Default.Password = value; }
        }

        /// <summary>
        /// Setters change the shared values only in memory. Save writes them through
        /// Settings.Default.Save so they are still there on the next start.
        /// </summary>
        public void Save()
        {
            Properties.Settings.Default.Save();
        }
    }
}
