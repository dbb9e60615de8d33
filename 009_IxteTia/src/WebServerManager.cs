using System.Collections.Generic;
using Microsoft.Win32;

namespace IxteTia
{
    /// <summary>
    /// The web browsers installed on this machine (the machine's internet clients in the
    /// registry), which the desktop can open a server's web pages in: their names with the
    /// command that starts each. Read once when the desktop starts with its own main window.
    /// </summary>
    public static class WebServerManager
    {
        private const string BrowsersKey = @"SOFTWARE\Clients\StartMenuInternet";

        static WebServerManager()
        {
            AvailableBrowsers = new Dictionary<string, string>();
        }

        public static Dictionary<string, string> AvailableBrowsers { get; private set; }

        public static void InitAvailableBrowsers()
        {
            AvailableBrowsers.Clear();
            using (RegistryKey browsers = Registry.LocalMachine.OpenSubKey(BrowsersKey))
            {
                if (browsers == null)
                {
                    return;
                }
                foreach (string name in browsers.GetSubKeyNames())
                {
                    using (RegistryKey command = browsers.OpenSubKey(name + @"\shell\open\command"))
                    {
                        string path = command == null ? null : command.GetValue(null) as string;
                        if (path != null)
                        {
                            AvailableBrowsers[(browsers.OpenSubKey(name).GetValue(null) as string) ?? name] = path.Trim('"');
                        }
                    }
                }
            }
        }
    }
}
