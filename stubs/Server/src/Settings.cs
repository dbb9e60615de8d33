// Stand-in for the simulation server: its users and preferences (see Program.cs).
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Rennetor.Server
{
    /// <summary>
    /// The settings file: "users" maps each user to a password, "preferences" names to values,
    /// "local" names the user of a local back end.
    /// Saving the preferences writes them back into the file.
    /// </summary>
    public class Settings
    {
        private readonly string fileName;
        private readonly JsonObject content;
        private readonly Dictionary<string, string> users = new Dictionary<string, string>();

        public Dictionary<string, string> Preferences { get; } = new Dictionary<string, string>();

        /// <summary>
        /// "local": the user of a local back end (the desktop's local mode), which serves the one
        /// desktop that started it without signing in, and ends with its connection; null else.
        /// </summary>
        public string LocalUser => (string)content["local"];

        private Settings(string fileName, JsonObject content)
        {
            this.fileName = fileName;
            this.content = content;
        }

        public static Settings Load(string fileName)
        {
            Settings settings = new Settings(fileName, JsonNode.Parse(File.ReadAllText(fileName)).AsObject());
            foreach (var user in settings.content["users"]?.AsObject() ?? new JsonObject())
            {
                settings.users[user.Key] = (string)user.Value;
            }
            foreach (var preference in settings.content["preferences"]?.AsObject() ?? new JsonObject())
            {
                settings.Preferences[preference.Key] = (string)preference.Value;
            }
            return settings;
        }

        /// <summary>
        /// The client sends the password's hash (RallaVik.SecurityUtil), so the stored password is
        /// hashed the same way to compare.
        /// </summary>
        public bool Authenticate(string user, string passwordHash)
        {
            return user != null && users.TryGetValue(user, out string password)
                && new string(RallaVik.SecurityUtil.Encrypt(password.ToCharArray())) == passwordHash;
        }

        public void SavePreferences()
        {
            lock (Preferences)
            {
                JsonObject preferences = new JsonObject();
                foreach (var preference in Preferences)
                {
                    preferences[preference.Key] = preference.Value;
                }
                content["preferences"] = preferences;
                File.WriteAllText(fileName, content.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
            }
        }
    }
}
