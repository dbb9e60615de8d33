/*
 * Tests the ribbon's commands on server models over a live API connection: import, remove, save,
 * save as, backstage status and close. Each test instance gets its own temporary folder from the
 * constructor, and Dispose deletes it together with any saved model or lock files. Choose builds a
 * script step for the server models list: it copies the listed entries out for assertions and
 * selects entries by their display text. SaveAfterAChange is shared by the two save tests. A Shown
 * scope collects the texts of the dialogs raised inside it, so an empty list means the command ran
 * without a message.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Rennetor.LiveLink.Excel.Ribbon;
using Tests.ApplicationsLaunching;
using Tests.ModelApi;
using VelteLix.Util;
using Xunit;

namespace Tests.ExcelAddIn
{
    /// <summary>
    /// The ribbon's commands on the server's models: import and remove them, save and save as,
    /// and close the connection.
    /// </summary>
    public class ModelCommandsTests : IDisposable
    {
        /// <summary>
        /// The "N" format gives 32 hex digits without hyphens, so every test instance writes to a
        /// folder of its own.
        /// </summary>
        private readonly string _Folder = Path.Combine(Path.GetTempPath(), "model_commands_" + Guid.NewGuid().ToString("N"));

        public ModelCommandsTests()
        {
            Directory.CreateDirectory(_Folder);
        }

        public void Dispose()
        {
            // The recursive delete is needed because the tests leave .mph and .lock files behind.
            Directory.Delete(_Folder, true);
        }

        /// <summary>
        /// Picks the named models in the applications-on-server form and confirms.
        /// </summary>
        private static Func<Form, bool> Choose(string[] listed, params string[] names)
        {
            return form =>
            {
                // Other forms get false so that the step waits for the models list.
                if (!(form is ApplicationsOnServerForm))
                    return false;
                var models = Ui.Find<ListBox>(form, "models");
                // The caller's array must be at least as long as the list, or CopyTo throws; the
                // remove test passes three slots for three models.
                models.Items.Cast<string>().ToArray().CopyTo(listed, 0);
                models.ClearSelected();
                // Names must match list entries exactly, in the form "tag {tag}" such as "m2
                // {m2}"; each match is added to the selection.
                foreach (var name in names)
                    models.SetSelected(models.Items.IndexOf(name), true);
                Ui.Find<Button>(form, "ok").PerformClick();
                return true;
            };
        }

        [Fact]
        public void ImportLoadsTheChosenServerModelIntoTheSheetInPlaceOfItsModel()
        {
            var file = Path.Combine(_Folder, "m2.mph");
            using (var connection = new ApiConnection())
            using (var loaded = new LoadedAddIn())
            {
                var globals = loaded.Ribbon.Builder.Globals;
                loaded.Link();
                // m2 is created and saved so that it has a file path; Link has already created
                // model1, which gives the two-entry list.
                ModelUtil.create("m2").save(file);
                var listed = new string[2];

                using (var shown = new Shown(Choose(listed, "m2 {m2}")))
                {
                    loaded.Click("model_import_application");
                    Assert.Empty(shown.Texts);
                }

                Assert.Equal(new[] { "model1 {model1}", "m2 {m2}" }, listed);
                // After import the sheet's current model is m2, and the sheet's header and path
                // cells are rewritten for it.
                Assert.Equal("m2", globals.RennetorModels.GetCurrentModel().Model.tag());
                Assert.Equal("RENNETOR Model", (string)loaded.Excel.Cell("A1").Value2);
                Assert.Equal(file, (string)loaded.Excel.Cell("B2").Value2);
            }
        }

        [Fact]
        public void RemoveUnloadsTheChosenServerModels()
        {
            using (var connection = new ApiConnection())
            using (var loaded = new LoadedAddIn())
            {
                // The flag is set directly, without Link, so the commands run without any model
                // linked to the sheet.
                loaded.Ribbon.Builder.Globals.IsConnected = true;
                foreach (var tag in new[] { "m1", "m2", "m3" })
                    ModelUtil.create(tag);

                using (var shown = new Shown(Choose(new string[3], "m1 {m1}", "m3 {m3}")))
                {
                    loaded.Click("model_remove_applications");
                    Assert.Empty(shown.Texts);
                }

                // Removing m1 and m3 leaves only m2 on the server.
                Assert.Equal(new[] { "m2" }, ModelUtil.tags());
            }
        }

        [Fact]
        public void WithoutModelsOnTheServerImportAndRemoveSaySoInsteadOfAnEmptyForm()
        {
            using (var connection = new ApiConnection())
            using (var loaded = new LoadedAddIn())
            using (var shown = new Shown())
            {
                loaded.Ribbon.Builder.Globals.IsConnected = true;

                loaded.Click("model_import_application");
                loaded.Click("model_remove_applications");

                Assert.Equal(2, shown.Texts.Count);
                // Spaces are replaced with underscores so that the message can be matched against
                // key-like phrases.
                Assert.Contains("no_models_to_load", shown.Texts[0].Replace(' ', '_'));
                Assert.Contains("no_models_to_unload", shown.Texts[1].Replace(' ', '_'));
            }
        }

        /// <summary>
        /// The linked model saved to its file and changed, then saved through the ribbon, after
        /// another process has locked the file when asked. Returns what was shown.
        /// </summary>
        private static System.Collections.Generic.List<string> SaveAfterAChange(LoadedAddIn loaded, string file, bool lockedByAnother)
        {
            // The model is saved before the change, so the file holds no parameters and a later
            // load shows whether the ribbon's save wrote L.
            var model = loaded.Link().Model;
            model.save(file);
            model.param().set("L", "3[m]");
            if (lockedByAnother)
                File.WriteAllText(file + ".lock", "bob");
            using (var shown = new Shown())
            {
                loaded.Click("model_save");
                return shown.Texts;
            }
        }

        [Fact]
        public void TheBackstageShowsTheModelsDescriptionAndAuthor()
        {
            using (var connection = new ApiConnection())
            using (var loaded = new LoadedAddIn())
            {
                loaded.Link().Model.comments("Heat sink");
                // Before the backstage is opened, the author label is 80 asterisks; clicking
                // model_status fills in the description and the author.
                Assert.Equal(new string('*', 80), loaded.Ribbon.GetModelStatusLabel(new RibbonControl("model_status_author_value")));
                loaded.Click("model_status");
                Assert.Equal("Heat sink", loaded.Ribbon.GetModelStatusLabel(new RibbonControl("model_status_description")));
                Assert.Equal("alice", loaded.Ribbon.GetModelStatusLabel(new RibbonControl("model_status_author_value")));
            }
        }

        [Fact]
        public void SaveWritesTheModelToItsFile()
        {
            var file = Path.Combine(_Folder, "model1.mph");
            using (var connection = new ApiConnection())
            using (var loaded = new LoadedAddIn())
            {
                Assert.Empty(SaveAfterAChange(loaded, file, false));
                Assert.Equal("3[m]", ModelUtil.load("saved", file).param().get("L"));
            }
        }

        [Fact]
        public void SaveLeavesAFileThatAnotherProcessLocks()
        {
            var file = Path.Combine(_Folder, "model1.mph");
            using (var connection = new ApiConnection())
            using (var loaded = new LoadedAddIn())
            {
                Assert.Contains("locked by another process", Assert.Single(SaveAfterAChange(loaded, file, true)));
                Assert.Empty(ModelUtil.load("saved", file).param().varnames());
            }
        }

        [Fact]
        public void SaveAsWritesTheModelUnderTheChosenNameAndShowsIt()
        {
            var file = Path.Combine(_Folder, "copy.mph");
            using (var connection = new ApiConnection())
            using (var loaded = new LoadedAddIn())
            {
                var model = loaded.Link().Model;
                model.param().set("L", "2[m]");

                // The scripted file dialog answers "Save" with the path, so save as runs without
                // user input.
                using (var shown = new Shown(Shown.FileDialog("Save", file)))
                {
                    loaded.Click("model_saveas");
                    Assert.Empty(shown.Texts);
                }

                Assert.Equal("2[m]", ModelUtil.load("saved", file).param().get("L"));
                Assert.Equal(file, model.getFilePath());
                // The ribbon's filename label shows only the file name, not the folder.
                Assert.Equal("copy.mph", loaded.Ribbon.GetFilenameText(new RibbonControl("filename")));
            }
        }

        [Fact]
        public void CloseDisconnectsForgetsTheModelsAndResetsTheRibbon()
        {
            using (var connection = new ApiConnection())
            using (var loaded = new LoadedAddIn())
            {
                loaded.Link();
                var globals = loaded.Ribbon.Builder.Globals;

                using (var shown = new Shown())
                {
                    loaded.Click("close_rennetor");
                    Assert.Empty(shown.Texts);
                }

                // Close clears the connection flag and the current model, and swaps which ribbon
                // buttons are enabled.
                Assert.False(globals.IsConnected);
                Assert.Null(globals.RennetorModels.GetCurrentModel());
                Assert.False(loaded.Ribbon.GetEnableState(new RibbonControl("close_rennetor")));
                Assert.True(loaded.Ribbon.GetEnableState(new RibbonControl("model_connect")));
                // The API call now throws, which shows that the connection itself was closed, not
                // only the flag.
                Assert.Equal("Not_connected_to_a_server", Assert.Throws<global::RallaVik.CsException>(() => ModelUtil.tags()).Message);
            }
        }
    }
}
