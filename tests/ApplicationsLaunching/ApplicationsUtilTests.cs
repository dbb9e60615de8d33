/*
 * Tests the launcher against a temporary installation made fresh for each test. The constructor
 * builds an install folder whose product is an executable shell script, plus an empty folder, and
 * Dispose deletes both. Each test calls ApplicationsUtil, answers any Windows Forms dialog it
 * raises through Ui.Script, and then checks what the script recorded. The settings test is the
 * exception: it saves launch settings and reads them back from the stored configuration.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Rennetor.LiveLink.ApplicationsLaunching;
using RallaVik;
using Tests.RallaVik;
using Xunit;

namespace Tests.ApplicationsLaunching
{
    /// <summary>
    /// The launcher as the add-ins call it. The installed product is a script at
    /// bin/win64/rennetor.exe of a temporary installation that writes its working folder and its
    /// arguments, one a line, to run.txt (backslash paths resolve through MONO_IOMAP).
    /// </summary>
    public class ApplicationsUtilTests : IDisposable
    {
        /// <summary>
        /// A GUID in "N" form (32 hex digits, no hyphens) makes the folder unique. xUnit builds a
        /// new instance per test, so each test gets its own install and empty folders.
        /// </summary>
        private readonly string _install = Path.Combine(Path.GetTempPath(), "rennetor-install-" + Guid.NewGuid().ToString("N"));
        private readonly string _empty = Path.Combine(Path.GetTempPath(), "rennetor-empty-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Path of the record the product script writes. Its existence is the only sign that a
        /// launch happened.
        /// </summary>
        private readonly string _runRecord;

        public ApplicationsUtilTests()
        {
            Assert.NotNull(TestInstall.Root);
            // Mono's file dialog starts from what an earlier run left in its settings (a folder
            // that may be gone, typed names), and then refuses the typed path with a message box.
            File.Delete(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".mono", "mwf_config"));
            string bin = Path.Combine(_install, "bin", "win64");
            Directory.CreateDirectory(bin);
            Directory.CreateDirectory(_empty);
            _runRecord = Path.Combine(_install, "run.txt");
            string product = Path.Combine(bin, "rennetor.exe");
            // The script prints its working folder and then each argument on its own line into
            // run.txt.part, and only then renames that file to run.txt. A reader that sees run.txt
            // therefore never sees it half written. Each "$@" argument is echoed whole, so a path
            // with spaces stays on one line.
            File.WriteAllText(product, "#!/bin/sh\n{ pwd; for a in \"$@\"; do echo \"$a\"; done; } > '" + _runRecord + ".part'\nmv '" + _runRecord + ".part' '" + _runRecord + "'\n");
            // Waits for chmod, so the script is executable before any test starts it.
            Process.Start("chmod", "+x " + product).WaitForExit();
        }

        public void Dispose()
        {
            Directory.Delete(_install, true);
            Directory.Delete(_empty, true);
        }

        [Fact]
        public void InstalledProductIsFoundInItsInstallFolderOnly()
        {
            // True for the folder holding bin/win64/rennetor.exe, false for the empty one.
            Assert.True(ApplicationsUtil.IsRennetorMultiphysicsInstalled(_install));
            Assert.False(ApplicationsUtil.IsRennetorMultiphysicsInstalled(_empty));
        }

        [Fact]
        public void RunApplicationStartsTheProductOnThePickedFile()
        {
            // The space in the name checks that the launcher passes the path as one argument.
            // Split, it would arrive as two lines, "…my" and "app.mph".
            string app = Path.Combine(_empty, "my app.mph");
            File.WriteAllText(app, "");
            Ui.Script(form =>
            {
                if (form.Text != "Run Application") return false;
                // Single throws unless exactly one control is a plain ComboBox with empty text;
                // the exact type check excludes subclasses. That control is taken as the file-name
                // field.
                var fileName = form.Controls.OfType<ComboBox>().Single(c => c.GetType() == typeof(ComboBox) && c.Text == "");
                fileName.Text = app;
                form.Controls.OfType<Button>().Single(b => b.Text == "Open").PerformClick();
                return true;
            });

            ApplicationsUtil.RunMphApplication(_install);

            // The expected record is the working folder, which must be bin/win64 of the install,
            // then -run, then the picked path.
            Assert.Equal(new[] { Path.Combine(_install, "bin", "win64"), "-run", app }, WaitForRun());
        }

        [Fact]
        public void RunApplicationCancelledStartsNothing()
        {
            bool cancelled = false;
            Ui.Script(form =>
            {
                if (form.Text != "Run Application") return false;
                form.Controls.OfType<Button>().Single(b => b.Text == "Cancel").PerformClick();
                // The flag records that the dialog really appeared, so the empty result below
                // cannot come from a dialog that never showed.
                return cancelled = true;
            });

            ApplicationsUtil.RunMphApplication(_install);

            // Gives a started product a second to write run.txt; if the file is still absent after
            // that, nothing ran.
            Thread.Sleep(1000);
            Assert.True(cancelled);
            Assert.False(File.Exists(_runRecord));
        }

        [Fact]
        public void RunApplicationWithoutProductShowsTheErrorInsteadOfTheFileDialog()
        {
            string shown = null;
            Ui.Script(form =>
            {
                // Records the first form shown, whatever its kind, as its type name and title. It
                // then closes the form so RunMphApplication can return.
                shown = form.GetType().Name + ": " + form.Text;
                form.Close();
                return true;
            });

            ApplicationsUtil.RunMphApplication(_empty);

            Assert.Equal("ErrorDialog: RENNETOR Multiphysics Failed to Launch", shown);
        }

        [Fact]
        public void ClientForLinksIsThatOfTheGivenRootElseOfTheInstallation()
        {
            // The constructor is called only for its effect on the static client lookup. With a
            // root given, GetRennetorClientFileName builds the path under that root.
            new ApplicationsUtil(_install);
            string client = ApplicationsUtil.GetRennetorClientFileName();
            Assert.StartsWith(Path.Combine(_install, @"bin\win64\"), client);
            Assert.EndsWith("client.exe", client);

            new ApplicationsUtil();
            // Without a root, the same relative part is placed under SystemUtil.GetCsRoot().
            // Substring(_install.Length + 1) drops the root and its separator, so
            // /tmp/x/bin\win64\…client.exe gives bin\win64\…client.exe.
            Assert.Equal(Path.Combine(SystemUtil.GetCsRoot(), client.Substring(_install.Length + 1)), ApplicationsUtil.GetRennetorClientFileName());
        }

        [Fact]
        public void TheDesktopClientRegisteredForLinksComesFirst()
        {
            new ApplicationsUtil(_install);
            string name = ApplicationsUtil.GetRennetorClientFileName().Split('\\').Last();
            string registered = Path.Combine(_empty, name);
            File.WriteAllText(registered, "");
            using (RegistryKey command = Registry.ClassesRoot.CreateSubKey(Path.GetFileNameWithoutExtension(name) + @"\shell\open\command"))
            {
                // The open command is the quoted executable followed by a quoted "%1"; the lookup
                // must reduce this to the bare path.
                command.SetValue("", "\"" + registered + "\" \"%1\"");
                try
                {
                    Assert.Equal(registered, ApplicationsUtil.GetRennetorClientFileName());
                }
                finally
                {
                    // Removes the value even when the assertion fails, so later tests fall back to
                    // the root-based client.
                    command.DeleteValue("");
                }
            }
        }

        [Fact]
        public void ConnectSettingsSavedAreReadBack()
        {
            var settings = new ApplicationsLaunchingSettings();
            // The port changes between runs: 9000 to 9999 while TickCount is positive, and down to
            // 8001 when it is negative. A stale stored value therefore cannot pass.
            string port = (9000 + Environment.TickCount % 1000).ToString();
            settings.Server = "appserver";
            settings.Port = port;
            // Flipping the flag makes the saved value differ from whatever was stored before.
            settings.Encryption = !settings.Encryption;
            bool encryption = settings.Encryption;
            settings.Save();

            // The Settings type is reached by reflection on the launcher's assembly. Reload
            // discards its in-memory values and rereads the stored ones before the assertions read
            // them through the wrapper.
            var stored = (ApplicationSettingsBase)typeof(ApplicationsUtil).Assembly.GetType("Rennetor.LiveLink.ApplicationsLaunching.Properties.Settings").GetProperty("Default").GetValue(null);
            stored.Reload();
            Assert.Equal("appserver", settings.Server);
            Assert.Equal(port, settings.Port);
            Assert.Equal(encryption, settings.Encryption);
        }

        private string[] WaitForRun()
        {
            // Polls every 100 ms for up to 100 tries, about 10 seconds. If run.txt never appears,
            // ReadAllLines throws FileNotFoundException and the test fails.
            for (int i = 0; i < 100 && !File.Exists(_runRecord); i++)
                Thread.Sleep(100);
            return File.ReadAllLines(_runRecord);
        }
    }
}
