using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;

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

        /// <returns>the property's value, or the default when it is not set</returns>
        public static string GetProperty(string name, string defaultValue)
        {
            return GetProperty(name) ?? defaultValue;
        }

        public static void SetProperty(string name, string value)
        {
            properties[name] = value;
        }

        /// <summary>
        /// Sets the properties given as name, value, name, value...
        /// </summary>
        public static void SetProperties(List<string> namesAndValues)
        {
            for (int i = 0; i + 1 < namesAndValues.Count; i += 2)
                SetProperty(namesAndValues[i], namesAndValues[i + 1]);
        }

        /// <summary>
        /// Takes the properties out of a start's arguments: "-Dname=value" sets the property, a
        /// bare "-Dname" sets it to "true". The other arguments are returned in their order.
        /// </summary>
        public static string[] ParseCommandLineArguments(string[] args)
        {
            var rest = new List<string>();
            foreach (string arg in args)
            {
                if (arg.StartsWith("-D") && arg.Length > 2)
                {
                    int split = arg.IndexOf('=');
                    if (split < 0)
                        SetProperty(arg.Substring(2), "true");
                    else
                        SetProperty(arg.Substring(2, split - 2), arg.Substring(split + 1));
                }
                else
                {
                    rest.Add(arg);
                }
            }
            return rest.ToArray();
        }

        /// <summary>
        /// The model the start names, as { file, property }: the first of cs.open, cs.edit,
        /// cs.run and cs.example that is set; null when none is.
        /// </summary>
        public static string[] GetCommandLineFilename()
        {
            foreach (string name in new[] { "cs.open", "cs.edit", "cs.run", "cs.example" })
            {
                string file = GetProperty(name);
                if (file != null)
                    return new[] { file, name };
            }
            return null;
        }

        public static void ClearProperty(string name)
        {
            string value;
            properties.TryRemove(name, out value);
        }

        /// <summary>
        /// The installation root: cs.root, else the folder above the program's own, as the
        /// desktop's start takes it (&lt;root&gt;/lib/&lt;arch&gt;, &lt;root&gt;/bin/&lt;arch&gt;).
        /// </summary>
        public static string GetCsRoot()
        {
            string root = GetProperty("cs.root");
            if (root != null)
                return root;
            return Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ".."));
        }

        public static bool IsDevelop()
        {
            return GetProperty("cs.develop") != null;
        }

        public static bool IsApplicationClient()
        {
            return GetProperty("cs.appclient") != null;
        }

        public static bool IsMphClient()
        {
            return GetProperty("cs.mphclient") != null;
        }

        /// <summary>
        /// Whether a develop start should tell on its output that it is ready (cs.measureready).
        /// </summary>
        public static bool IsMeasureReady()
        {
            return GetProperty("cs.measureready") != null;
        }

        /// <summary>
        /// Whether a test run is going on: the start sets cs.testrun to "true".
        /// </summary>
        public static bool IsRunningTest()
        {
            return "true".Equals(GetProperty("cs.testrun"));
        }

        /// <summary>
        /// Whether models are kept in a database (cs.dbmodel), which changes how model tree nodes
        /// are tagged.
        /// </summary>
        public static bool IsDBModel()
        {
            return GetProperty("cs.dbmodel") != null;
        }

        public static bool IsWindowsXP
        {
            get { return Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version.Major == 5; }
        }

        /// <summary>
        /// The native libraries' folder: &lt;root&gt;/lib/&lt;arch&gt;, with "_&lt;cs.compiler&gt;"
        /// appended when a compiler is given.
        /// </summary>
        public static string GetLibDir()
        {
            string compiler = GetProperty("cs.compiler");
            return Path.Combine(GetCsRoot(), "lib", compiler == null ? GetArch() : GetArch() + "_" + compiler);
        }

        /// <summary>
        /// Where the icons are unpacked to, in the user's settings folder.
        /// </summary>
        public static string GetIconsRoot()
        {
            return Path.Combine(getSettingsDirName(), "images");
        }

        /// <summary>
        /// Where the other resources (key bindings, documentation format) are unpacked to.
        /// </summary>
        public static string GetResourcesRoot()
        {
            return Path.Combine(getSettingsDirName(), "resources");
        }

        /// <summary>
        /// The installed applications: &lt;root&gt;/applications.
        /// </summary>
        public static string GetApplicationsRoot()
        {
            return Path.Combine(GetCsRoot(), "applications");
        }

        /// <summary>
        /// The tree of test data: cs.testdataroot, else the installation root. Its test models lie
        /// in test/models/&lt;product&gt;.
        /// </summary>
        public static string GetTestDataRoot()
        {
            return GetProperty("cs.testdataroot") ?? GetCsRoot();
        }

        /// <summary>
        /// The applications under test: test/applications in the test data tree.
        /// </summary>
        public static string GetTApplicationsRoot()
        {
            return Path.Combine(GetTestDataRoot(), "test", "applications");
        }

        /// <summary>
        /// The test assemblies' folder: cs.testpath, else the native libraries' folder.
        /// </summary>
        public static string GetTestPath()
        {
            return GetProperty("cs.testpath") ?? GetLibDir();
        }

        /// <summary>
        /// Where test runs write their output of a kind ("figs", "docxml", "models"...):
        /// &lt;cs.toutputroot&gt;/&lt;kind&gt;, by default under the temporary folder.
        /// </summary>
        public static string GetOutputRootDir(string outputType)
        {
            return Path.Combine(GetProperty("cs.toutputroot") ?? Path.Combine(GetTempDir(), "output"), outputType);
        }

        /// <summary>
        /// The folder of a product's models in the applications library; it is named by the
        /// product's tag.
        /// </summary>
        public static string GetModelLibraryDirectory(string productTag)
        {
            return productTag;
        }

        /// <summary>
        /// Whether the tag names a product, that is, a product folder of the applications library.
        /// </summary>
        public static bool IsProductTag(string tag)
        {
            return tag.Length > 0 && Directory.Exists(Path.Combine(GetApplicationsRoot(), GetModelLibraryDirectory(tag)));
        }

        /// <summary>
        /// Looks for the file in the folder, then in each folder of the search path (folders
        /// separated by the path separator).
        /// </summary>
        /// <returns>the file found, or null</returns>
        public static FileInfo ResolveExternalFile(string fileName, string directory, string searchPath)
        {
            var folders = new List<string>();
            if (directory != null)
                folders.Add(directory);
            if (searchPath != null)
                folders.AddRange(searchPath.Split(Path.PathSeparator).Where(folder => folder.Length > 0));
            return folders.Select(folder => new FileInfo(Path.Combine(folder, fileName))).FirstOrDefault(file => file.Exists);
        }

        /// <summary>
        /// Loads the assembly of that name from the folder.
        /// </summary>
        public static Assembly LoadFrom(string directory, string assemblyName)
        {
            return Assembly.LoadFrom(Path.Combine(directory, assemblyName + ".dll"));
        }

        public static string GetHostName()
        {
            return Dns.GetHostName();
        }

        /// <summary>
        /// The first address the host's name resolves to.
        /// </summary>
        public static string GetHostAddress()
        {
            return Dns.GetHostAddresses(GetHostName()).Select(address => address.ToString()).FirstOrDefault();
        }

        /// <summary>
        /// The host's IPv4 addresses other than the loopback one.
        /// </summary>
        public static string[] GetIPv4Addresses()
        {
            return Dns.GetHostAddresses(GetHostName())
                .Where(address => address.AddressFamily == AddressFamily.InterNetwork && !IPAddress.IsLoopback(address))
                .Select(address => address.ToString()).ToArray();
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

        /// <summary>
        /// Creates a new empty file with the extension (the dot may be left out) in the temporary
        /// folder.
        /// </summary>
        public static string GetTempFilePath(string extension)
        {
            return GetTempFilePath("tmp", extension.StartsWith(".") ? extension : "." + extension);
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
