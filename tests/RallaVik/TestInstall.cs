/*
 * Root builds the tree on first read and returns the same folder after that. Create copies the
 * .def files and packs every .properties file under the shipped locale folder into the plugin
 * archive. Only after that does it point cs.root, cs.prefsdir and cs.locale at the new folders.
 * Tests that rely on these properties read Root before anything reads them.
 */
using System;
using System.IO;
using System.Linq;
using RallaVik;

namespace Tests.RallaVik
{
    /// <summary>
    /// One installation tree and settings folder in a temporary folder for the whole run: the
    /// locale definitions that Util ships, and the plugin archive built from its bundles.
    /// </summary>
    static class TestInstall
    {
        private static string root;

        public static string Root
        {
            get
            {
                if (root == null)
                    root = Create();
                return root;
            }
        }

        private static string Create()
        {
            string dir = Path.Combine(Path.GetTempPath(), "rennetor-tests-" + Guid.NewGuid().ToString("N"));
            string shipped = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "locale");
            Directory.CreateDirectory(Path.Combine(dir, "data", "locale"));
            Directory.CreateDirectory(Path.Combine(dir, "plugins"));
            foreach (var def in Directory.GetFiles(shipped, "*.def"))
                File.Copy(def, Path.Combine(dir, "data", "locale", Path.GetFileName(def)));
            string[] bundles = Directory.GetFiles(shipped, "*.properties", SearchOption.AllDirectories);
            // Cutting shipped.Length + 1 characters removes the locale folder and its separator.
            // Backslashes become forward slashes, so a bundle in a subfolder de becomes
            // de/name.properties inside the archive.
            string[] paths = bundles.Select(f => f.Substring(shipped.Length + 1).Replace('\\', '/')).ToArray();
            // The count passed is the number of bundles, one entry for each file.
            ResourceUnpacker.CreateArchive(Path.Combine(dir, "plugins", "com.rennetor.resources_1.0.0.jar"), bundles.Length, bundles, paths);
            SystemUtil.SetProperty("cs.root", dir);
            SystemUtil.SetProperty("cs.prefsdir", Path.Combine(dir, "prefs"));
            SystemUtil.SetProperty("cs.locale", "en_US");
            return dir;
        }
    }
}
