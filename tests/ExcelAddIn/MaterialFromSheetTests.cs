/*
 * Builds material sheets in a linked workbook and checks the three ribbon commands that turn them
 * into materials: a new model file, an append to an existing file, and a batch over a folder of
 * workbooks. Each material is a row headed by a name cell, and each property is a column headed by
 * a property cell, both marked by link comments. The commands collect these into the model
 * Model_mat, ask for a model file in a file dialog, and save there. Any other dialog counts as a
 * failure, and its text is reported.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Rennetor.LiveLink.Excel.Ribbon;
using Tests.ApplicationsLaunching;
using Tests.ModelApi;
using VelteLix.Util;
using Xunit;

namespace Tests.ExcelAddIn
{
    /// <summary>
    /// Materials built from a sheet of material names (a column) and properties (a row), as the
    /// material settings leave them in the link comments.
    /// </summary>
    public class MaterialFromSheetTests
    {
        /// <summary>
        /// The material name fills both the comment entry and the name entry.
        /// </summary>
        private const string Name = "RENNETOR Name\ncomment=\"{0}\"\nname=\"{0}\"";
        /// <summary>
        /// Placeholders: property name, property group, unit.
        /// </summary>
        private const string Property = "RENNETOR Property\ncomment=\"{0}\"\napiname=\"{0}\"\npropertygroup=\"{1}\"\nunit=\"{2}\"\nconstant=\"0\"";

        private static void MaterialSheet(LoadedAddIn loaded, string first = "Steel", string second = "Copper")
        {
            // The dialogs start in the user's materials folder, under the profile that Windows names.
            if (Environment.GetEnvironmentVariable("USERPROFILE") == null)
                Environment.SetEnvironmentVariable("USERPROFILE", Path.GetTempPath());
            loaded.Excel.Cell("B1").Value2 = "k";
            loaded.Excel.Cell("B1").AddComment(string.Format(Property, "k", "def", "W/(m*K)"));
            loaded.Excel.Cell("C1").Value2 = "E";
            loaded.Excel.Cell("C1").AddComment(string.Format(Property, "E", "Enu", "GPa"));
            // Each row gives the name cell, then the k and E values for the next two columns.
            foreach (var row in new[] { new object[] { "A2", first, 44.5, 200.0 }, new object[] { "A3", second, 400.0, 110.0 } })
            {
                var name = loaded.Excel.Cell((string)row[0]);
                name.Value2 = row[1];
                name.AddComment(string.Format(Name, row[1]));
                name.Offset[0, 1].Value2 = row[2];
                name.Offset[0, 2].Value2 = row[3];
            }
        }

        private static string Shown(Form form)
        {
            // Gives the title followed by the message box text when the form has that field,
            // otherwise the title alone, since appending null adds nothing.
            return form.Text + form.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)?.GetValue(form);
        }

        /// <summary>
        /// Fills the material sheet of a linked model, clicks the id, picks the file in its file
        /// dialog and checks that nothing else was shown.
        /// </summary>
        private static void Clicked(string id, string button, Action<string> before, Action<string> check)
        {
            var file = Path.Combine(Path.GetTempPath(), "materials_" + Guid.NewGuid().ToString("N") + ".mph");
            try
            {
                using (var connection = new ApiConnection())
                using (var loaded = new LoadedAddIn())
                {
                    loaded.Link();
                    // before runs after the link is made and before the sheet is filled, so it can
                    // prepare the file the dialog will pick.
                    before(file);
                    MaterialSheet(loaded);
                    string shown = null;

                    // The file dialog step answers with the given button and file. Any other form
                    // has its text kept and is then closed.
                    using (Ui.Script(global::Tests.ExcelAddIn.Shown.FileDialog(button, file), form => { shown = Shown(form); form.Close(); return true; }))
                        loaded.Click(id);

                    // A null shown means no other dialog came up; otherwise its text becomes the
                    // failure message.
                    Assert.True(shown == null, shown);
                    check(file);
                }
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void NewMakesAModelWithAMaterialPerNameRowAndSavesIt()
        {
            Clicked("material_new", "Save", file => { }, file =>
            {
                Assert.True(File.Exists(file));
                var model = ModelUtil.model("Model_mat");
                Assert.Equal(new[] { "Steel", "Copper" }, model.material().tags().Select(tag => model.material(tag).name()));
                // Each value is combined with its property cell's unit, so 44.5 with W/(m*K) gives
                // 44.5[W/(m*K)], while E goes into the group Enu.
                Assert.Equal("44.5[W/(m*K)]", model.material("mat1").propertyGroup("def").getString("k"));
                Assert.Equal("110[GPa]", model.material("mat2").propertyGroup("Enu").getString("E"));
            });
        }

        [Fact]
        public void AppendAddsTheSheetsMaterialsToTheChosenModelFile()
        {
            Clicked("material_append", "Open", file =>
            {
                var library = ModelUtil.create("library");
                library.material().create("mat1").name("Glass");
                library.material("mat1").propertyGroup("def").set("k", "1.1[W/(m*K)]");
                library.save(file);
            }, file =>
            {
                var appended = ModelUtil.model("Model_mat");
                // The library's mat1 comes first, so the sheet's Steel and Copper become mat2 and
                // mat3.
                Assert.Equal(new[] { "mat1", "mat2", "mat3" }, appended.material().tags());
                Assert.Equal("Copper", appended.material("mat3").name());
                var saved = ModelUtil.load("saved", file);
                // Loading the file shows that the append was saved into the chosen file.
                Assert.Equal(new[] { "Glass", "Steel", "Copper" }, saved.material().tags().Select(tag => saved.material(tag).name()));
                Assert.Equal("1.1[W/(m*K)]", saved.material("mat1").propertyGroup("def").getString("k"));
                Assert.Equal("400[W/(m*K)]", saved.material("mat3").propertyGroup("def").getString("k"));
            });
        }

        [Fact]
        public void BatchMakesTheMaterialsOfTheSourceWorkbooksOnTheTemplatesLayout()
        {
            var folder = Path.Combine(Path.GetTempPath(), "material_batch_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                using (var connection = new ApiConnection())
                using (var loaded = new LoadedAddIn())
                {
                    loaded.Link();
                    foreach (var names in new[] { new[] { "Glass", "Brass" }, new[] { "Tin", "Zinc" } })
                    {
                        loaded.Excel.Excel.Workbooks.Add();
                        MaterialSheet(loaded, names[0], names[1]);
                        // Closing with save writes each filled workbook into the folder as a
                        // source for the batch.
                        loaded.Excel.Book.Close(true, Path.Combine(folder, names[0] + ".xlsx"));
                    }
                    // The sheet left active is the template whose layout the batch follows.
                    MaterialSheet(loaded);
                    // Run in the batch dialog, then its material file where a save dialog asks for it.
                    using (var shown = new Shown(form => form is MaterialsMultipleForm && form.BeginInvoke((Action)(() =>
                    {
                        Ui.Find<TextBox>(form, "directory").Text = folder;
                        Ui.Find<Button>(form, "run").PerformClick();
                        form.Close();
                    })) != null, global::Tests.ExcelAddIn.Shown.FileDialog("Save", Path.Combine(folder, "batch.mph"))))
                    {
                        loaded.Click("material_batch");
                        Assert.Empty(shown.Texts);
                    }
                    Assert.True(File.Exists(Path.Combine(folder, "batch.mph")));
                    var model = ModelUtil.model("Model_mat");
                    // Only the source workbooks' materials are made, not the template's Steel and
                    // Copper.
                    Assert.Equal(new[] { "Brass", "Glass", "Tin", "Zinc" }, model.material().tags().Select(tag => model.material(tag).name()).OrderBy(n => n));
                    // Every sheet puts 44.5 in its first row, so mat1 has that value whichever
                    // source is read first.
                    Assert.Equal("44.5[W/(m*K)]", model.material("mat1").propertyGroup("def").getString("k"));
                }
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
