using System.Collections.Generic;
using System.IO;
using System.Linq;
using RallaVik;
using Util;

namespace Rennetor.Communication
{
    /// <summary>
    /// The stored connection settings: the last server's host, ports (plain and encrypted), whether
    /// it was encrypted, the port type chosen, and the history of the servers connected to, one
    /// "name=value" line each in connection.prefs in the user's settings folder.
    /// </summary>
    public class ConnectionPreferences
    {
        private const int HistorySize = 10;

        public string HostName { get; private set; }

        public string UnEncryptedPort { get; private set; }

        public string EncryptedPort { get; private set; }

        public bool Encryption { get; private set; }

        /// <summary>
        /// The index of the port type chosen in the connect dialog; 0, the default, when none was stored.
        /// </summary>
        public int PortType { get; private set; }

        public List<string> History { get; private set; }

        private static string FileName
        {
            get { return Path.Combine(SystemUtil.getSettingsDirName(), "connection.prefs"); }
        }

        private ConnectionPreferences()
        {
            History = new List<string>();
        }

        /// <summary>
        /// The stored settings; all unset when there are none.
        /// </summary>
        public static ConnectionPreferences GetConnectionPreferences()
        {
            ConnectionPreferences preferences = new ConnectionPreferences();
            if (!File.Exists(FileName))
            {
                return preferences;
            }
            foreach (string line in File.ReadAllLines(FileName))
            {
                int split = line.IndexOf('=');
                if (split < 0)
                {
                    continue;
                }
                string value = line.Substring(split + 1);
                switch (line.Substring(0, split))
                {
                    case "hostname":
                        preferences.HostName = value;
                        break;
                    case "unencryptedport":
                        preferences.UnEncryptedPort = value;
                        break;
                    case "encryptedport":
                        preferences.EncryptedPort = value;
                        break;
                    case "encryption":
                        preferences.Encryption = value == "true";
                        break;
                    case "porttype":
                        preferences.PortType = int.Parse(value);
                        break;
                    case "history":
                        preferences.History.Add(value);
                        break;
                }
            }
            return preferences;
        }

        /// <summary>
        /// Stores the server as the last one connected to, first in the history, and fills the
        /// lists with the history and the remembered users' names and password hashes, in turn.
        /// </summary>
        public static void setConnectionPreferences(List<string> userHistory, List<string> nameAndPassword, CsServerLocator server)
        {
            ConnectionPreferences preferences = GetConnectionPreferences();
            preferences.HostName = server.getServerText();
            preferences.Encryption = server.getEncryption();
            if (!server.getEncryption())
            {
                preferences.UnEncryptedPort = server.getPort().ToString();
            }
            else
            {
                preferences.EncryptedPort = server.getPort().ToString();
            }
            string entry = server.getServerText() + ":" + server.getPort();
            preferences.History.Remove(entry);
            preferences.History.Insert(0, entry);
            if (preferences.History.Count > HistorySize)
            {
                preferences.History.RemoveRange(HistorySize, preferences.History.Count - HistorySize);
            }
            List<string> lines = new List<string> { "hostname=" + preferences.HostName };
            if (preferences.UnEncryptedPort != null)
            {
                lines.Add("unencryptedport=" + preferences.UnEncryptedPort);
            }
            if (preferences.EncryptedPort != null)
            {
                lines.Add("encryptedport=" + preferences.EncryptedPort);
            }
            lines.Add("encryption=" + (preferences.Encryption ? "true" : "false"));
            lines.Add("porttype=" + preferences.PortType);
            lines.AddRange(preferences.History.Select(item => "history=" + item));
            Directory.CreateDirectory(Path.GetDirectoryName(FileName));
            File.WriteAllLines(FileName, lines);

            userHistory.AddRange(preferences.History);
            foreach (KeyValuePair<string, string> user in new FileUserManager().UserToPassword)
            {
                nameAndPassword.Add(user.Key);
                nameAndPassword.Add(user.Value);
            }
        }
    }
}
