/*
 * Each test loads the add-in and links a model. It then writes a parameter table at A1 and a
 * results parameter table at G1, edits one value in each, and clicks one of the three update
 * buttons. Finally it checks which edits reached the model. Shown records the text of any dialog,
 * so an empty record means the update ran without a message.
 */
using System.Linq;
using System.Windows.Forms;
using Rennetor.LiveLink.Excel.Ribbon;
using Tests.ApplicationsLaunching;
using Tests.ModelApi;
using VelteLix;
using Xunit;

namespace Tests.ExcelAddIn
{
    /// <summary>
    /// The ribbon's update of the model from its linked tables, edited while the automatic update
    /// is off: the table at the active cell, every table, or the tables chosen in a form.
    /// </summary>
    public class DefinitionsUpdateTests
    {
        /// <summary>
        /// The model's parameter L in a table at A1, its results parameter h in one at G1; then
        /// L edited to 3[m] and h to 7[mm] in the sheet.
        /// </summary>
        private static Model TwoEditedTables(LoadedAddIn loaded)
        {
            var model = loaded.Link().Model;
            model.param().set("L", "2[m]");
            model.result().param().set("h", "5[mm]");
            // parameters_all writes its table at the active cell, A1 on the fresh sheet, giving
            // the range A1:D2 with L in row 2.
            loaded.Click("parameters_all");
            loaded.Excel.Cell("G1").Select();
            loaded.Click("results_parameters_all");
            // B2 and H2 hold the expressions of L and h, in the same column of each table.
            loaded.Excel.Cell("B2").Value2 = "3[m]";
            loaded.Excel.Cell("H2").Value2 = "7[mm]";
            return model;
        }

        [Fact]
        public void UpdateSendsTheTableAtTheActiveCell()
        {
            using (var connection = new ApiConnection())
            using (var loaded = new LoadedAddIn())
            using (var shown = new Shown())
            using (new TableSettings(false, false))
            {
                var model = TwoEditedTables(loaded);
                // C2 lies inside A1:D2, so only the parameter table is sent.
                loaded.Excel.Cell("C2").Select();

                loaded.Click("update_definitions");

                Assert.Empty(shown.Texts);
                Assert.Equal("3[m]", model.param().get("L"));
                // The update also refreshes the table, so D2 shows the new value.
                Assert.Equal("3[m]", (string)loaded.Excel.Cell("D2").Value2);
                Assert.Equal("5[mm]", model.result().param().get("h"));
            }
        }

        [Fact]
        public void UpdateAllSendsEveryTable()
        {
            using (var connection = new ApiConnection())
            using (var loaded = new LoadedAddIn())
            using (var shown = new Shown())
            using (new TableSettings(false, false))
            {
                var model = TwoEditedTables(loaded);

                loaded.Click("update_definitions_all");

                Assert.Empty(shown.Texts);
                Assert.Equal("3[m]", model.param().get("L"));
                // Both edits reach the model, the results parameter included.
                Assert.Equal("7[mm]", model.result().param().get("h"));
            }
        }

        [Fact]
        public void UpdateSelectedSendsTheTablesChosenInTheForm()
        {
            using (var connection = new ApiConnection())
            using (var loaded = new LoadedAddIn())
            using (new TableSettings(false, false))
            {
                var model = TwoEditedTables(loaded);
                string[] listed = null;
                using (var shown = new Shown(form =>
                {
                    if (!(form is DefinitionsUpdateForm))
                        return false;
                    var ranges = Ui.Find<ListBox>(form, "ranges");
                    listed = ranges.Items.Cast<string>().ToArray();
                    ranges.ClearSelected();
                    // Only the second entry, the results table at G1, is selected.
                    ranges.SetSelected(1, true);
                    Ui.Find<Button>(form, "ok").PerformClick();
                    return true;
                }))
                {
                    loaded.Click("update_definitions_selected");
                    Assert.Empty(shown.Texts);
                }

                Assert.Equal(new[] { "A1:D2 (LLfEx_0001)", "G1:J2 (LLfEx_0002)" }, listed);
                // L stays at 2[m] because its table was not chosen.
                Assert.Equal("2[m]", model.param().get("L"));
                Assert.Equal("7[mm]", model.result().param().get("h"));
            }
        }
    }
}
