using System.Collections.Generic;
using System.IO;

namespace RallaVik
{
    /// <summary>
    /// The users the client remembers with their password hashes, and the user to sign in as by
    /// default, from users.prefs in the user's settings folder ("user.&lt;name&gt;=&lt;hash&gt;"
    /// and "defaultuser=&lt;name&gt;" lines).
    /// </summary>
    public class FileUserManager
    {
        public Dictionary<string, string> UserToPassword { get; private set; }

        public string DefaultUsername { get; set; }

        private static string FileName
        {
            get { return Path.Combine(SystemUtil.getSettingsDirName(), "users.prefs"); }
        }

        public FileUserManager()
        {
            UserToPassword = new Dictionary<string, string>();
            string fileName = FileName;
            if (!File.Exists(fileName))
            {
                return;
            }
            foreach (string line in File.ReadAllLines(fileName))
            {
                int split = line.IndexOf('=');
                if (line.StartsWith("user.") && split > 0)
                {
                    UserToPassword[line.Substring(5, split - 5)] = line.Substring(split + 1);
                }
                else if (line.StartsWith("defaultuser="))
                {
                    DefaultUsername = line.Substring(split + 1);
                }
            }
        }

        /// <summary>
        /// Writes the users and the default user back to users.prefs.
        /// </summary>
        public void Save()
        {
            var lines = new List<string>();
            foreach (KeyValuePair<string, string> user in UserToPassword)
            {
                lines.Add("user." + user.Key + "=" + user.Value);
            }
            if (DefaultUsername != null)
            {
                lines.Add("defaultuser=" + DefaultUsername);
            }
            Directory.CreateDirectory(SystemUtil.getSettingsDirName());
            File.WriteAllLines(FileName, lines);
        }
    }
}
