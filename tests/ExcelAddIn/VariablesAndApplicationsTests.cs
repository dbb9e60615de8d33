/*
 * Tests two variable commands and the run-application command. A model with two variable nodes
 * checks that variables_extern writes externH but not L, and that variables_select writes only the
 * node picked in its list, below the active cell. For run-application, a throwaway installation
 * holds a script in place of the executable that records its arguments. The registry root value
 * points at that installation, and the test reads back what the command launched.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Rennetor.LiveLink.Excel.Ribbon;
using Tests.ApplicationsLaunching;
using Tests.ModelApi;
using Xunit;

namespace Tests.ExcelAddIn
{
    /// <summary>
    /// The ribbon's variables_extern and variables_select on a linked model, and
    /// model_run_application with the installation that the registry names.
    /// </summary>
    public class VariablesAndApplicationsTests
    {
        [Fact]
        public void ExternWritesOnlyExternNamesAndSelectOnlyTheChosenNodes()
        {
            using (var connection = new ApiConnection())
            using (var loaded = new LoadedAddIn())
            {
                var model = loaded.Link().Model;
                model.variable().create("var1");
                model.variable("var1").set("L", "2[m]");
                model.variable("var1").set("externH", "3[m]");
                model.variable().create("var2");
                model.variable("var2").set("W", "4[m]");

                string[] offered = null;
                using (var shown = new Shown())
                {
                    loaded.Click("variables_extern");
                    Assert.Empty(shown.Texts);
                }
                // Only externH from var1 is written, at row 2, and row 3 stays empty, so L is left
                // out.
                Assert.Equal("externH", (string)loaded.Excel.Cell("A2").Value2);
                Assert.Equal("3[m]", (string)loaded.Excel.Cell("B2").Value2);
                Assert.Null(loaded.Excel.Cell("A3").Value2);

                // variables_select writes from the active cell, so E1 moves its output to columns
                // E and F.
                loaded.Excel.Cell("E1").Select();
                using (var shown = new Shown(form =>
                {
                    if (!(form is SelectBox))
                        return false;
                    var names = Ui.Find<ListBox>(form, "names");
                    offered = names.Items.Cast<string>().ToArray();
                    // The entry ending in (var2) is chosen; its position in the list is not
                    // assumed.
                    names.SelectedIndex = Array.FindIndex(offered, n => n.EndsWith("(var2)"));
                    Ui.Find<Button>(form, "ok").PerformClick();
                    return true;
                }))
                {
                    loaded.Click("variables_select");
                    Assert.Empty(shown.Texts);
                }
                // One entry per variable node, var1 and var2.
                Assert.Equal(2, offered.Length);
                Assert.Equal("W", (string)loaded.Excel.Cell("E2").Value2);
                Assert.Equal("4[m]", (string)loaded.Excel.Cell("F2").Value2);
                Assert.Contains("tag=var2", loaded.Excel.Cell("E2").Comment.Text());
                // Only var2's single variable, W, is written.
                Assert.Null(loaded.Excel.Cell("E3").Value2);
            }
        }

        [Fact]
        public void RunApplicationStartsTheProductOfTheTestRootOnThePickedFile()
        {
            // A fresh folder for each run, so earlier runs leave nothing behind.
            string install = Path.Combine(Path.GetTempPath(), "rennetor-run-" + Guid.NewGuid().ToString("N"));
            string bin = Path.Combine(install, "bin", "win64");
            string record = Path.Combine(install, "run.txt");
            string app = Path.Combine(install, "app.mph");
            Directory.CreateDirectory(bin);
            File.WriteAllText(app, "");
            // The executable is a shell script that writes each argument on its own line to a
            // .part file and then renames it, so run.txt only appears once it is complete.
            File.WriteAllText(Path.Combine(bin, "rennetor.exe"), "#!/bin/sh\n{ for a in \"$@\"; do echo \"$a\"; done; } > '" + record + ".part'\nmv '" + record + ".part' '" + record + "'\n");
            // Marks the script executable so the command can start it.
            Process.Start("chmod", "+x " + Path.Combine(bin, "rennetor.exe")).WaitForExit();
            File.Delete(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".mono", "mwf_config"));
            try
            {
                using (var loaded = new LoadedAddIn())
                {
                    // The installation that the root value names (the tests' own) holds no product.
                    Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Rennetor\RENNETOR53", "COMSOLROOTTEST", install);
                    using (var shown = new Shown(form =>
                    {
                        if (form.Text != "Run Application") return false;
                        // The file box is the plain ComboBox whose text is still empty; it gets
                        // the application file's path.
                        form.Controls.OfType<ComboBox>().Single(c => c.GetType() == typeof(ComboBox) && c.Text == "").Text = app;
                        form.Controls.OfType<Button>().Single(b => b.Text == "Open").PerformClick();
                        return true;
                    }))
                    {
                        loaded.Click("model_run_application");
                        // The command does not wait for the process, so the test polls for the
                        // record up to 100 times at 100 ms, about ten seconds.
                        for (int i = 0; i < 100 && !File.Exists(record); i++)
                            Thread.Sleep(100);
                        Assert.Empty(shown.Texts);
                    }
                    // The product was started with -run and the picked file as its only arguments.
                    Assert.Equal(new[] { "-run", app }, File.ReadAllLines(record));
                }
            }
            finally
            {
                // The registry value and the folder are removed even when an assertion fails; a
                // missing key is tolerated.
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Rennetor\RENNETOR53", true))
                    key?.DeleteValue("COMSOLROOTTEST", false);
                Directory.Delete(install, true);
            }
        }
    }
}
