/*
 * Tests how LightweightPreferences merges the user preference file, the installation defaults and
 * the installation security file, and how a forced load migrates an older version's settings
 * folder. Each file is written where SystemUtil says it lives and deleted in finally. The
 * migration test loads once more at the end so that later tests do not see its property.
 */
using System.IO;
using RallaVik;
using Xunit;

namespace Tests.RallaVik
{
    public class LightweightPreferencesTests
    {
        [Fact]
        public void UserInstallationAndSecurityPreferencesAreMerged()
        {
            string root = TestInstall.Root;
            string user = SystemUtil.GetPreferencesFilename();
            Directory.CreateDirectory(Path.GetDirectoryName(user));
            // The lines use the properties escape syntax, so "C\\:\\\\data" reads as C:\data. In
            // list, $c and $n are read back as a comma and as a null entry, as the GetStringArray
            // assertion shows.
            File.WriteAllLines(user, new[] { "# user", "installer.installer.uuid=1", "general.language.language=en_US", "general.language.language=de_DE", "path=C\\:\\\\data", "list=a$cb,$n,c", "empty=" });
            File.WriteAllLines(Path.Combine(root, SystemUtil.GetInstallDefaultPrefsFileName()), new[] { "installer.installer.uuid=2", "path=inst", "extra=1" });
            File.WriteAllLines(SystemUtil.GetInstallSecurityPrefsFile(), new[] { "extra=secure" });
            try
            {
                var prefs = LightweightPreferences.getInstance(forceLoadPrefs: true);
                // The language key appears twice in the user file, and the later de_DE line wins.
                Assert.Equal("de_DE", prefs.NameToValue["general.language.language"]);
                // Here the user file's uuid is 1 and the installation's is 2. Because they differ,
                // the installation's path wins over the user's. The check after the rewrite shows
                // that with matching uuids the user's C:\data is kept.
                Assert.Equal("inst", prefs.NameToValue["path"]);
                // The security file overrides the installation default for the same key.
                Assert.Equal("secure", prefs.NameToValue["extra"]);
                // "a$cb,$n,c" splits on the plain commas into three items: a$cb becomes "a,b" and
                // $n becomes null.
                Assert.Equal(new[] { "a,b", null, "c" }, prefs.GetStringArray("list"));
                // An empty value gives an empty array, while a key that is not there gives null.
                Assert.Empty(prefs.GetStringArray("empty"));
                Assert.Null(prefs.GetStringArray("missing"));

                File.WriteAllLines(Path.Combine(root, SystemUtil.GetInstallDefaultPrefsFileName()), new[] { "installer.installer.uuid=1", "path=inst" });
                Assert.Equal("C:\\data", LightweightPreferences.getInstance(forceLoadPrefs: true).NameToValue["path"]);
            }
            finally
            {
                File.Delete(user);
                File.Delete(SystemUtil.GetInstallSecurityPrefsFile());
                File.Delete(Path.Combine(root, SystemUtil.GetInstallDefaultPrefsFileName()));
            }
        }

        [Fact]
        public void MigrationCopiesTheOldVersionsFoldersAndRecordsEachCopy()
        {
            Assert.NotNull(TestInstall.Root);
            // The current settings folder is the folder of the preferences file. The older
            // version's folder v52a sits beside it.
            string current = Path.GetDirectoryName(SystemUtil.GetPreferencesFilename());
            string old = Path.Combine(Path.GetDirectoryName(current), "v52a");
            Directory.CreateDirectory(Path.Combine(old, "materials"));
            File.WriteAllText(Path.Combine(old, "materials", "steel.txt"), "");
            // With cs.migration on, the forced load copies the older folder's contents into the
            // current one.
            SystemUtil.SetProperty("cs.migration", "on");
            try
            {
                LightweightPreferences.getInstance(forceLoadPrefs: true);
                // The migration record is written into the old folder, with a sentence for each
                // copied directory and each copied file.
                string record = File.ReadAllText(Path.Combine(old, "rennetorfiles.migr"));
                Assert.Contains("Directory at " + Path.Combine(old, "materials") + " was migrated to " + Path.Combine(current, "materials") + ".", record);
                Assert.Contains("File at " + Path.Combine(old, "materials", "steel.txt") + " was migrated to " + Path.Combine(current, "materials", "steel.txt") + ".", record);
            }
            finally
            {
                SystemUtil.ClearProperty("cs.migration");
                Directory.Delete(old, true);
                // The copied folder is removed so that the next load has nothing left over from
                // the migration.
                Directory.Delete(Path.Combine(current, "materials"), true);
                LightweightPreferences.getInstance(forceLoadPrefs: true);
            }
        }
    }
}
