/*
 * Tests the ribbon add-in loaded by LoadedAddIn. It covers the labels and images of the ribbon
 * controls, which commands CommandFactory builds with no model linked, and what the connect,
 * preferences, material batch and function buttons do. Dialogs opened by a click are answered by a
 * Ui.Script set up before the click, with each step a function of the form. The helpers here read
 * a message box's text and close it, click a button later, or pick the first list entry. Tests
 * that change saved settings or files put them back or delete them in finally blocks.
 */
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Excel;
using Rennetor.LiveLink.Excel.Core;
using Rennetor.LiveLink.Excel.Ribbon;
using Tests.ApplicationsLaunching;
using Tests.ModelApi;
using Xunit;

namespace Tests.ExcelAddIn
{
    public class AddInTests
    {
        private static bool Closed(Form form, out string text)
        {
            // Mono's message box keeps its text in a field of its own.
            var message = form.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            // When the field is absent, as on forms that are not message boxes, the form's title
            // is taken as its text.
            text = message == null ? form.Text : (string)message.GetValue(form);
            form.Close();
            return true;
        }

        [Fact]
        public void StartShowsThePaneAndLabelsEveryButtonFromTheControlIdMap()
        {
            using (var loaded = new LoadedAddIn())
            {
                Assert.Contains(loaded.AddIn.CustomTaskPanes, pane => pane.Visible);
                Assert.NotEmpty(loaded.ButtonIds);
                foreach (var id in loaded.ButtonIds)
                {
                    // A label containing this text would mean the id has no entry in the control
                    // id map.
                    Assert.DoesNotContain("controlID not found", loaded.Ribbon.GetLabel(new RibbonControl(id)));
                }
                Assert.NotNull(loaded.Ribbon.GetImage(new RibbonControl("model_connect")));
            }
        }

        [Fact]
        public void WithoutAModelOnlyTheCommandsThatNeedNoneAreCreated()
        {
            using (var loaded = new LoadedAddIn())
            {
                var builder = loaded.Ribbon.Builder;
                var factory = new CommandFactory(builder, builder.Globals, loaded.Ribbon, builder.Settings);
                Assert.IsType<ModelConnect>(factory.Create("model_connect"));
                Assert.IsType<BreakLink>(factory.Create("break_link"));
                Assert.IsType<ModelOpen>(factory.Create("model_reopen"));
                // Commands that need a linked model come back null, whether static or dynamic.
                Assert.Null(factory.Create("parameters_all"));
                Assert.Null(factory.CreateDynamic("dynamicmenu_geom_1", "geom1"));
            }
        }

        [Fact]
        public void ConnectIsRefusedOutsideExcel()
        {
            using (var loaded = new LoadedAddIn())
            {
                string error = null;
                // Three steps, in order: confirm the connect dialog once the step has returned,
                // keep the text of the next non-connect form as the error, and close whatever
                // follows.
                using (Ui.Script(
                    form => form is ConnectDialog && ClickedLater(form, "ok"),
                    form => !(form is ConnectDialog) && Closed(form, out error),
                    form => Closed(form, out _)))
                    loaded.Click("model_connect");
                Assert.Contains("can_only_run_in_an_Excel_add-in", error);
                // The refused connect leaves the add-in unconnected.
                Assert.False(loaded.Ribbon.Builder.Globals.IsConnected);
            }
        }

        [Fact]
        public void PreferencesWriteTheChangedChoicesOnOk()
        {
            using (var loaded = new LoadedAddIn())
            {
                var settings = loaded.Ribbon.Builder.Settings;
                // The original values are kept so the finally block can put them back, because the
                // settings are saved beyond this test.
                bool autoWidth = settings.AutoWidth, insertGraphics = settings.InsertGraphics;
                bool scalingEnabled = true;
                try
                {
                    settings.InsertGraphics = true;
                    Ui.Script(form =>
                    {
                        Ui.Find<CheckBox>(form, "autowidth").Checked = !autoWidth;
                        // Choosing snapshot is what turns InsertGraphics off. The scaling slider
                        // is read after that choice and must already be disabled.
                        Ui.Find<RadioButton>(form, "snapshot").Checked = true;
                        scalingEnabled = Ui.Find<TrackBar>(form, "scaling").Enabled;
                        Ui.Find<Button>(form, "ok").PerformClick();
                        return true;
                    });
                    loaded.Click("open_preferences");
                    Assert.False(scalingEnabled);
                    Assert.Equal(!autoWidth, settings.AutoWidth);
                    Assert.False(settings.InsertGraphics);
                }
                finally
                {
                    settings.AutoWidth = autoWidth;
                    settings.InsertGraphics = insertGraphics;
                    // Save writes the restored values back, so later runs start from the user's
                    // own settings.
                    settings.Save();
                }
            }
        }

        [Fact]
        public void MaterialBatchListsTheWorkbooksOfTheTypedFolder()
        {
            var folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "material_batch_" + System.Guid.NewGuid().ToString("N"));
            System.IO.Directory.CreateDirectory(System.IO.Path.Combine(folder, "sub"));
            // Two workbooks at the top level, a text file, and one workbook in sub.
            foreach (var name in new[] { "a.xlsx", "b.xls", "c.txt", "sub/d.xlsx" })
                System.IO.File.WriteAllText(System.IO.Path.Combine(folder, name), string.Empty);
            try
            {
                using (var loaded = new LoadedAddIn())
                {
                    string[] files = null, withSub = null;
                    Ui.Script(form =>
                    {
                        Ui.Find<TextBox>(form, "directory").Text = folder;
                        // The list is read right after the directory is typed, so typing alone
                        // must fill it, and only the .xlsx and .xls files appear.
                        files = Ui.Find<ListBox>(form, "files").Items.Cast<string>().ToArray();
                        Ui.Find<CheckBox>(form, "subdirectories").Checked = true;
                        Ui.Find<Button>(form, "update").PerformClick();
                        withSub = Ui.Find<ListBox>(form, "files").Items.Cast<string>().ToArray();
                        Ui.Find<Button>(form, "close").PerformClick();
                        return true;
                    });
                    loaded.Click("material_batch");
                    Assert.Equal(new[] { "a.xlsx", "b.xls" }, files.Select(System.IO.Path.GetFileName).OrderBy(f => f));
                    // With subdirectories on and update clicked, sub/d.xlsx joins a and b, giving
                    // three files.
                    Assert.Equal(3, withSub.Length);
                }
            }
            finally
            {
                System.IO.Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void FunctionWritesTheChosenFunctionAsALinkedTable()
        {
            using (var connection = new ApiConnection())
            using (var loaded = new LoadedAddIn())
            {
                var model = loaded.Link();
                model.Model.func().create("an1", "Analytic");
                model.Model.func("an1").set("expr", "sin(x)");

                // The SelectBox lists the model's functions, and choosing the first, an1, writes
                // its table at A1.
                Ui.Script(form => form is SelectBox && Chosen(form));
                loaded.Click("function");

                Assert.Equal("Expression", (string)loaded.Excel.Cell("A1").Value2);
                Assert.Equal("sin(x)", (string)loaded.Excel.Cell("B1").Value2);
                Assert.Contains("tag=\"an1\"", loaded.Excel.Cell("A1").Comment.Text());
                // The written table is registered under the first link name.
                Assert.Contains("LLfEx_0001", loaded.Excel.NameList());
            }
        }

        /// <summary>
        /// Clicks the button once the script's step has returned: what the click shows is the
        /// next step's.
        /// </summary>
        private static bool ClickedLater(Form form, string button)
        {
            // BeginInvoke queues the click on the form's message loop, so it runs only after the
            // current script step has returned.
            form.BeginInvoke(new System.Action(() => Ui.Find<Button>(form, button).PerformClick()));
            return true;
        }

        private static bool Chosen(Form form)
        {
            Ui.Find<ListBox>(form, "names").SelectedIndex = 0;
            Ui.Find<Button>(form, "ok").PerformClick();
            return true;
        }
    }
}
