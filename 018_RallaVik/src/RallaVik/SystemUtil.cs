using System;
using System.Collections.Concurrent;
using System.IO;

namespace RallaVik
{
    /// <summary>
    /// The client's system properties (the cs.* settings a start passes on) and the folders of the
    /// installation and of the user's settings that are derived from them.
    /// </summary>
    public class SystemUtil
    {
        private static readonly ConcurrentDictionary<string, string> properties = new ConcurrentDictionary<string, string>();

        /// <returns>the property's value, or null when it is not set</returns>
        public static string GetProperty(string name)
        {
            string value;
            return properties.TryGetValue(name, out value) ? value : null;
        }

        public static void SetProperty(string name, string value)
        {
            properties[name] = value;
        }

        public static void ClearProperty(string name)
        {
            string value;
            properties.TryRemove(name, out value);
        }

        /// <summary>
        /// The installation root: cs.root, else two folders above the program's own (its
        /// programs lie in &lt;root&gt;/bin/&lt;arch&gt;).
        /// </summary>
        public static string GetCsRoot()
        {
            string root = GetProperty("cs.root");
            if (root != null)
                return root;
            return Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", ".."));
        }

        public static bool IsDevelop()
        {
            return GetProperty("cs.develop") != null;
        }

        public static bool IsApplicationClient()
        {
            return GetProperty("cs.appclient") != null;
        }

        /// <summary>
        /// The user's settings folder of this version: &lt;cs.prefsdir&gt;/v53, "client" appended
        /// for an application client. Without cs.prefsdir the folder lies in the user's
        /// application data.
        /// </summary>
        public static string getSettingsDirName()
        {
            string prefsRoot = GetProperty("cs.prefsdir") ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "RENNETOR");
            return Path.Combine(prefsRoot, IsApplicationClient() ? "v53client" : "v53");
        }

        public static string GetPreferencesFilename()
        {
            return Path.Combine(getSettingsDirName(), "rennetor.prefs");
        }

        /// <summary>
        /// The installation's default preferences, relative to the installation root.
        /// </summary>
        public static string GetInstallDefaultPrefsFileName()
        {
            return Path.Combine("data", "rennetor.prefs");
        }

        public static string GetInstallSecurityPrefsFile()
        {
            return Path.Combine(GetCsRoot(), "data", "security.prefs");
        }

        /// <summary>
        /// Where the locale bundles are unpacked to, in the user's settings folder.
        /// </summary>
        public static string GetLocaleRoot()
        {
            return Path.Combine(getSettingsDirName(), "locale");
        }

        /// <returns>cs.migration: "on", "off" or, when not set, "auto"</returns>
        public static string getMigrationMode()
        {
            return GetProperty("cs.migration") ?? "auto";
        }

        /// <summary>
        /// The full version number of this release, major, minor, maintenance and build.
        /// </summary>
        public static string GetFullVersionNumberString()
        {
            return "5.3.0.316";
        }

        /// <summary>
        /// Whether the client runs as the desktop of a CAD program; set at the start.
        /// </summary>
        public static bool IsCadDesktop { get; set; }

        /// <summary>
        /// The client's folder for temporary files, created when missing.
        /// </summary>
        public static string GetTempDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "rennetor-" + Environment.UserName);
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// Creates a new empty file in the temporary folder: the prefix, a unique part, then the
        /// extension.
        /// </summary>
        public static string GetTempFilePath(string prefix, string extension)
        {
            string path = Path.Combine(GetTempDir(), prefix + Guid.NewGuid().ToString("N") + extension);
            File.Create(path).Dispose();
            return path;
        }

        public static string GetFileName(string path, bool withExtension)
        {
            return withExtension ? Path.GetFileName(path) : Path.GetFileNameWithoutExtension(path);
        }

        /// <summary>
        /// The platform's folder name under bin/ and the plug-ins' folders: win64 or win32.
        /// </summary>
        public static string GetArch()
        {
            return Environment.Is64BitProcess ? "win64" : "win32";
        }
    }
}
