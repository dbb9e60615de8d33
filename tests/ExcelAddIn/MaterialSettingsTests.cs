/*
 * Drives the material settings dialog that a ribbon click opens. It checks the cell comments the
 * dialog's OK writes, and what the material export then builds in the linked model from those
 * comments. Each test registers a Ui.Script handler before clicking, so the handler is already
 * waiting when the modal dialog appears. Fill lays out names, property headers and values. Assign
 * maps one grid row to a property of the tree, and Shown runs the export while catching any dialog
 * it raises. The export depends on the comments that an earlier OK wrote, so the settings step
 * must come before it.
 */
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Interop.Excel;
using Rennetor.LiveLink.Excel.Core;
using Rennetor.LiveLink.Excel.Ribbon;
using Tests.ApplicationsLaunching;
using Tests.ModelApi;
using Xunit;

namespace Tests.ExcelAddIn
{
    /// <summary>
    /// The material settings dialog through the ribbon, and the material commands that read what
    /// its OK wrote into the sheet.
    /// </summary>
    public class MaterialSettingsTests
    {
        /// <summary>
        /// The strings alternate between address and value, so the array must have an even length:
        /// ("B1", "rho", "B2", "7850") writes two cells, one pair per loop step.
        /// </summary>
        private static void Fill(LoadedAddIn loaded, params string[] cells)
        {
            for (var i = 0; i < cells.Length; i += 2)
                loaded.Excel.Cell(cells[i]).Value2 = cells[i + 1];
        }

        /// <summary>
        /// Clicks the id; the text of a dialog it shows, which is closed, else null.
        /// </summary>
        private static string Shown(LoadedAddIn loaded, string id)
        {
            // This stays null when the click raises no form, which the export tests read as "no
            // message".
            string shown = null;
            // The using ends the script once the click returns, so later dialogs are not caught by
            // this handler.
            using (Ui.Script(form =>
            {
                // The text is the form's title followed by the private msgbox_text field when the
                // form type has one; for other forms the null from ?. adds nothing, and only the
                // title remains.
                shown = form.Text + (string)form.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)?.GetValue(form);
                form.Close();
                return true;
            }))
                loaded.Click(id);
            return shown;
        }

        /// <summary>
        /// Assigns the tree's property under group/name, with its unit, to the grid's row.
        /// </summary>
        private static void Assign(Form form, int row, string group, string name, string unit)
        {
            // The grid row is made current first, because the assign button writes the selected
            // tree property into whichever row is current.
            var grid = Ui.Find<DataGridView>(form, "settings");
            grid.CurrentCell = grid.Rows[row].Cells[0];
            var tree = Ui.Find<TreeView>(form, "tree");
            // Nodes are looked up by key, group first and then property, so both keys must exist
            // in the tree.
            tree.SelectedNode = tree.Nodes[group].Nodes[name];
            // A null unit keeps the unit the dialog fills in itself: density assigned with null
            // still ends up with unit kg/m^3 in B1's comment.
            if (unit != null)
                Ui.Find<TextBox>(form, "unit").Text = unit;
            Ui.Find<Button>(form, "assign").PerformClick();
        }

        [Fact]
        public void OkWritesTheMaterialCommentsThatExportMakesMaterialsFrom()
        {
            using (var connection = new ApiConnection())
            using (var loaded = new LoadedAddIn())
            {
                var model = loaded.Link().Model;
                // Column A holds material names, row 1 holds property names, and B2:C3 holds their
                // values, one row per material.
                Fill(loaded, "A1", "Material", "A2", "Steel", "A3", "Copper", "B1", "rho", "B2", "7850", "B3", "8960", "C1", "k", "C2", "45", "C3", "400");
                ((ApplicationClass)loaded.Excel.Excel).InputBoxAnswers.Enqueue(loaded.Excel.Cell("A2:A3"));
                object[] row = null;
                string names = null;
                Ui.Script(form =>
                {
                    Ui.Find<Button>(form, "namesbutton").PerformClick();
                    names = Ui.Find<TextBox>(form, "names").Text;
                    Ui.Find<TextBox>(form, "properties").Text = "B1:C1";
                    Assign(form, 0, "def", "density", null);
                    Assign(form, 1, "def", "thermalconductivity", "W/m/K");
                    var grid = Ui.Find<DataGridView>(form, "settings");
                    // Row 1 is read before OK, while the dialog is still open; it shows the header
                    // text, its cell, the assigned property and the unit.
                    row = new[] { grid.Rows[1].Cells[0].Value, grid.Rows[1].Cells[1].Value, grid.Rows[1].Cells[2].Value, grid.Rows[1].Cells[3].Value };
                    Ui.Find<Button>(form, "ok").PerformClick();
                    return true;
                });
                loaded.Click("material_settings");

                Assert.Equal(new object[] { "k", "C1", "thermalconductivity", "W/m/K" }, row);
                Assert.Equal("A2:A3", names);
                Assert.Contains("name=\"Steel\"", loaded.Excel.Cell("A2").Comment.Text());
                Assert.Contains("apiname=\"density\"\npropertygroup=\"def\"\nunit=\"kg/m^3\"", loaded.Excel.Cell("B1").Comment.Text());

                // Export runs after OK and reads only the comments; a null result means no dialog
                // appeared.
                Assert.Null(Shown(loaded, "materialexport"));
                // One material per named row, tagged in row order: A2 Steel becomes mat1 and A3
                // Copper becomes mat2.
                Assert.Equal(new[] { "mat1", "mat2" }, model.material().tags());
                Assert.Equal("Copper", model.material("mat2").name());
                // The cell value is joined with the unit in brackets: 7850 and kg/m^3 give
                // "7850[kg/m^3]".
                Assert.Equal("7850[kg/m^3]", model.material("mat1").propertyGroup("def").getString("density"));
                Assert.Equal("400[W/m/K]", model.material("mat2").propertyGroup("def").getString("thermalconductivity"));
            }
        }

        [Fact]
        public void OkRefusesAPropertyNameLeftUnassignedThenReplacesTheEarlierSettings()
        {
            using (var loaded = new LoadedAddIn())
            {
                Fill(loaded, "A2", "Steel", "A3", "Copper", "B1", "rho", "C1", "k");
                // This comment on A3 stands for earlier settings, so the test can show that a
                // successful OK with names "A2" removes it.
                loaded.Excel.Cell("A3").AddComment(string.Format(loaded.Ribbon.Builder.CreateConstants().MaterialFormatName, "Copper", "Copper"));
                string error = null;
                Ui.Script(
                    form =>
                    {
                        Ui.Find<TextBox>(form, "names").Text = "A2";
                        Ui.Find<TextBox>(form, "properties").Text = "B1:C1";
                        Assign(form, 0, "def", "density", null);
                        // BeginInvoke delays the OK click until this step has returned, so the
                        // refusal box it raises is handled by the next step while the dialog stays
                        // open.
                        form.BeginInvoke(new System.Action(() => Ui.Find<Button>(form, "ok").PerformClick()));
                        return true;
                    },
                    form =>
                    {
                        // The step returns false for the dialog itself, so it waits for the
                        // message box instead of consuming the dialog.
                        if (form is MaterialsDialogForm)
                            return false;
                        error = (string)form.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)?.GetValue(form);
                        form.Close();
                        return true;
                    },
                    form =>
                    {
                        // After the refusal the dialog is still open; assigning the second name
                        // lets the repeated OK pass.
                        Assign(form, 1, "def", "thermalconductivity", null);
                        Ui.Find<Button>(form, "ok").PerformClick();
                        return true;
                    });
                loaded.Click("material_settings");

                Assert.Contains("Assign a property to each property name", error);
                Assert.Null(loaded.Excel.Cell("A3").Comment);
                Assert.Contains("name=\"Steel\"", loaded.Excel.Cell("A2").Comment.Text());
                Assert.Contains("apiname=\"thermalconductivity\"", loaded.Excel.Cell("C1").Comment.Text());
            }
        }

        [Fact]
        public void FieldDependentDataBecomesAnInterpolationOfTheColumnOverTheModelInput()
        {
            using (var connection = new ApiConnection())
            using (var loaded = new LoadedAddIn())
            {
                var model = loaded.Link().Model;
                // A1 names the material, column B holds the field values (temperatures 293 and
                // 393), and column C holds the densities at those points.
                Fill(loaded, "A1", "Steel", "B1", "T", "B2", "293", "B3", "393", "C1", "rho", "C2", "7850", "C3", "7800");
                Ui.Script(form =>
                {
                    Ui.Find<TextBox>(form, "names").Text = "A1";
                    Ui.Find<TextBox>(form, "properties").Text = "C1";
                    Assign(form, 0, "def", "density", null);
                    // With field data on, B1 becomes the argument column and the first model input
                    // entry is chosen; B1's comment then records temperature in K.
                    Ui.Find<CheckBox>(form, "fielddata").Checked = true;
                    Ui.Find<TextBox>(form, "field").Text = "B1";
                    Ui.Find<ComboBox>(form, "modelinput").SelectedIndex = 0;
                    Ui.Find<Button>(form, "ok").PerformClick();
                    return true;
                });
                loaded.Click("material_settings");

                // A1's comment records the name as "A1", while the model material still gets the
                // name Steel.
                Assert.Contains("name=\"A1\"", loaded.Excel.Cell("A1").Comment.Text());
                Assert.Contains("modelinput=\"temperature\" unit=\"K\" localproperty=\"T\"", loaded.Excel.Cell("B1").Comment.Text());

                Assert.Null(Shown(loaded, "materialexport"));
                var density = model.material("mat1").propertyGroup("def");
                Assert.Equal("Steel", model.material("mat1").name());
                Assert.Equal(new[] { "density_int1" }, density.func().tags());
                Assert.Equal(new[] { "def", "Functions" }, new[] { density.name(), density.func().name() });
                // The density becomes a call of the interpolation function on T, with argument
                // unit 1/(K) and result unit kg/m^3.
                Assert.Equal("density_int1(T[1/(K)])[kg/m^3]", density.getString("density"));
            }
        }
    }
}
