/*
 * Loads two lists of bundle definitions once, from resource.def and error.def in the data/locale
 * folder under SystemUtil.GetCsRoot(). Each definition pairs a plugin with a path. GetDictionary
 * turns a definition plus a locale into a properties file under SystemUtil.GetLocaleRoot(), parses
 * it into key/value pairs and keeps the result in a static cache shared by all instances, which is
 * never cleared.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using RallaVik;
using System.IO;
using System.Linq;

namespace Util {
    class LocaleBundle {
        /// <summary>
        /// Matches a backslash, then u or U, then four hex digits captured in group 1; IgnoreCase
        /// lets lower-case hex digits match too.
        /// </summary>
        private static Regex unescapeRegex = new Regex(@"\\[uU]([0-9A-F]{4})", RegexOptions.IgnoreCase);

        /// <summary>
        /// A cache for the resource dictionaries to avoid repeated reads
        /// </summary>
        /// <remarks>
        /// Doesn't work if the external plugins are removed or added during a session
        /// but that should be very rare
        /// </remarks>
        static Dictionary<string, Dictionary<string, string>> dictionaryCache = new Dictionary<string, Dictionary<string, string>>();

        public static List<LocaleBundle> ResourceBundles { get; protected set; }
        public static List<LocaleBundle> ErrorBundles { get; protected set; }

        /// <summary>
        /// Runs once, before the first use of the type; a missing definition file leaves its list
        /// empty rather than failing.
        /// </summary>
        static LocaleBundle() {
            string localeResourcesFile = SystemUtil.GetCsRoot() + Path.DirectorySeparatorChar + "data" + Path.DirectorySeparatorChar + "locale" + Path.DirectorySeparatorChar + "resource.def";
            ResourceBundles = new List<LocaleBundle>();
            ReadBundles(localeResourcesFile, ResourceBundles);

            string localeErrorFile = SystemUtil.GetCsRoot() + Path.DirectorySeparatorChar + "data" + Path.DirectorySeparatorChar + "locale" + Path.DirectorySeparatorChar + "error.def";
            ErrorBundles = new List<LocaleBundle>();
            ReadBundles(localeErrorFile, ErrorBundles);
        }

        /// <summary>
        /// Initialize the locale bundles according to a properties definition file in the format
        ///   package_name, package_path
        /// </summary>
        /// <param name="defFilePath">absolute path of the properties file</param>
        /// <param name="definitions">list to be filled with the locale bundle definitions</param>
        private static void ReadBundles(string defFilePath, List<LocaleBundle> definitions) {
            // A missing file is only logged, and the given list is left unchanged.
            if(!File.Exists(defFilePath)) {
                Rennetor.Logging.Logger.Log("Local resource definition file is missing: " + defFilePath);
                return;
            }

            try {
                foreach(string line in File.ReadAllLines(defFilePath)) {
                    // Lines starting with # are skipped, and so are lines without a comma. The
                    // split is at the first comma, e.g. "com.rennetor.abc_1.0.0.jar, abc/Def"
                    // gives PluginName "com.rennetor.abc_1.0.0.jar", PluginShortName "abc" and
                    // PathName "abc/Def".
                    if(!line.StartsWith("#")) {
                        int element = line.IndexOf(',');
                        if(element >= 0) {
                            LocaleBundle bundle = new LocaleBundle();
                            bundle.PluginName = line.Substring(0, element).Trim();

                            // Bundles from external plugins are grouped to
                            // com_rennetor_abc_1.0.0.jar
                            // com_rennetor_xyz_1.0.0.jar
                            //    <plugin>/Def.txt
                            //    <plugin>/GUI/Foo.java
                            // Extract the <plugin> directory
                            // This part is a bit fragile since the structure may change
                            // to something else but this is a rare case anyway
                            bundle.PluginShortName = bundle.PluginName.Replace("com.rennetor.", "").Replace("_1.0.0.jar", "");

                            bundle.PathName = line.Substring(element + 1).Trim();

                            definitions.Add(bundle);
                        }
                    }
                }
            } catch(IOException e) {
                // Bundles added before the read failed stay in the list.
                Rennetor.Logging.Logger.Log("Failed to load locale definition file '" + defFilePath + "':  " + e.Message);
            }
        }

        public string PluginName { get; protected set; }
        public string PluginShortName { get; protected set; }
        private string PathName { get; set; }

        /// <summary>
        /// Appends an underscore, the locale and ".properties" to PathName, e.g. "abc/Def" with
        /// "de" gives "abc/Def_de.properties".
        /// </summary>
        public string GetLocalePath(string locale) {
            if(FlLocale.AllLocales.Contains(locale))
                return PathName + "_" + locale + ".properties";
            else
                return PathName + "_" + locale + ".properties"; 
        }

        /// <summary>
        /// Keeps only the last path part, "Def_de.properties" in the example above.
        /// </summary>
        public string GetLocaleFileName(string locale) {
            return Path.GetFileName(GetLocalePath(locale));
        }

        private string GetUniqueTag() {
            // Assume that plugnames are unique
            return PluginShortName + "_" + PathName;
        }

        public Dictionary<string, string> GetDictionary(string locale) {
            // The cache key joins short name, path and locale, e.g. "abc_abc/Def_de".
            string id = GetUniqueTag() + "_" + locale;
            // The first call for an id builds and stores the dictionary; later calls return that
            // same instance, so changes a caller makes to it are seen by every later caller.
            if(!dictionaryCache.ContainsKey(id)) {
                dictionaryCache.Add(id, CreateDictonary(locale));
            }
            return dictionaryCache[id];
        }

        private Dictionary<string, string> CreateDictonary(string locale) {
            string localeRootDir = SystemUtil.GetLocaleRoot();
            // The subfolder comes from PluginShortName, and only the file name of PathName is
            // used, e.g. <localeRoot>/abc/Def_de.properties.
            string localeFile = Path.Combine(localeRootDir, PluginShortName, GetLocaleFileName(locale));

            Dictionary<string, string> dictionary = new Dictionary<string, string>();

            if(File.Exists(localeFile)) {
                try {
                    foreach(string line in File.ReadAllLines(localeFile, Encoding.GetEncoding("ISO-8859-1"))) {
                        if(!line.StartsWith("#")) {
                            int element = line.IndexOf('=');
                            if(element >= 0) {
                                string key = line.Substring(0, element).Trim();
                                string val = Unescape(line.Substring(element + 1)).Replace("\\n", "\n").Trim();
                                // The first occurrence of a key wins; later duplicates are logged
                                // only in development mode.
                                if(!dictionary.ContainsKey(key)) {
                                    dictionary.Add(key, val);
                                } else if(SystemUtil.IsDevelop()) {
                                    Rennetor.Logging.Logger.Log("Duplicated resource (" + locale + "): " + key);
                                }
                            }
                        }
                    }
                } catch(IOException e) {
                    Rennetor.Logging.Logger.Log("Failed to read locale file '" + localeFile + "':  " + e.Message);
                }
            }
            // A missing file gives an empty dictionary, and a failed read gives the entries parsed
            // so far; either result is cached by GetDictionary.
            return dictionary;
        }

        /// <summary>
        /// resolve possibly existing unicode escape sequences
        /// </summary>
        private string Unescape(string line) {
            // Parses the four hex digits and casts the number to one UTF-16 char.
            return unescapeRegex.Replace(line, (match) => {
                return ((char)(int.Parse(match.Groups[1].Value, System.Globalization.NumberStyles.HexNumber))).ToString();
            });
        }
    }
}
