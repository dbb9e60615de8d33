/*
 * Tests the parameter tables the ribbon writes at the active cell and their links back to the
 * model. Each table starts with a header cell whose comment records its type, split and results
 * settings. TableSettings sets the split and automatic update options for the duration of a test;
 * its first argument is split and its second automatic update. Row reads a run of cells rightward
 * for comparison.
 */
using Tests.ModelApi;
using Xunit;

namespace Tests.ExcelAddIn
{
    /// <summary>
    /// The parameter tables that the ribbon writes at the active cell, and the automatic update
    /// that a change of a linked cell starts.
    /// </summary>
    public class ParameterTablesTests
    {
        [Fact]
        public void AllParametersOrTheExternOnesAreWrittenAsALinkedTable()
        {
            using (var connection = new ApiConnection())
            using (var loaded = new LoadedAddIn())
            using (var shown = new Shown())
            using (new TableSettings(false, true))
            {
                var model = loaded.Link().Model;
                model.param().set("L", "2[m]");
                model.param().descr("L", "Length");
                model.param().set("externN", "4");

                // The first table goes to A1 and the second to G1, because each command writes at
                // the active cell.
                loaded.Click("parameters_all");
                loaded.Excel.Cell("G1").Select();
                loaded.Click("parameters_extern");

                Assert.Empty(shown.Texts);
                // The columns are name, expression, description and value; the plain "4" comes
                // back from Excel as the number 4.0.
                Assert.Equal(new object[] { "L", "2[m]", "Length", "2[m]" }, Row(loaded, "A2", 4));
                Assert.Equal(new object[] { "externN", 4.0, null, 4.0 }, Row(loaded, "A3", 4));
                Assert.StartsWith("RENNETOR Parameters\ntype=all\nsplit=off\nresults=false", loaded.Excel.Cell("A1").Comment.Text());
                // The extern table lists only externN, and G3 stays empty.
                Assert.Equal(new object[] { "externN", 4.0 }, Row(loaded, "G2", 2));
                Assert.Null(loaded.Excel.Cell("G3").Value2);
                Assert.StartsWith("RENNETOR Parameters\ntype=extern", loaded.Excel.Cell("G1").Comment.Text());
                // After the two tables the workbook holds exactly these two names.
                Assert.Equal(new[] { "LLfEx_0001", "LLfEx_0002" }, loaded.Excel.NameList());
            }
        }

        [Fact]
        public void ResultsParametersAreWrittenSplitIntoValueAndUnit()
        {
            using (var connection = new ApiConnection())
            using (var loaded = new LoadedAddIn())
            using (var shown = new Shown())
            using (new TableSettings(true, true))
            {
                loaded.Link().Model.result().param().set("h", "5[mm]");

                loaded.Click("results_parameters_all");

                Assert.Empty(shown.Texts);
                // With split on, the expression and the value each take two columns, number then
                // unit: 5.0 and "mm".
                Assert.Equal(new object[] { "h", 5.0, "mm", null, 5.0, "mm" }, Row(loaded, "A2", 6));
                Assert.StartsWith("RENNETOR Parameters\ntype=all\nsplit=on\nresults=true", loaded.Excel.Cell("A1").Comment.Text());
            }
        }

        [Fact]
        public void ResultsUpdateSendsAResultsParameterTableWhereverTheActiveCellIs()
        {
            using (var connection = new ApiConnection())
            using (var loaded = new LoadedAddIn())
            using (var shown = new Shown())
            using (new TableSettings(true, false))
            {
                var model = loaded.Link().Model;
                model.result().param().set("h", "5[mm]");
                loaded.Click("results_parameters_all");
                // B2 is the number cell of the split table; with automatic update off, the new 7
                // waits for results_update.
                loaded.Excel.Cell("B2").Value2 = 7;
                loaded.Excel.Cell("H9").Select();

                // With H9 active, outside the table, the update still finds the results table and
                // sends 7 with unit mm as "7[mm]".
                loaded.Click("results_update");

                Assert.Empty(shown.Texts);
                Assert.Equal("7[mm]", model.result().param().get("h"));
            }
        }

        [Fact]
        public void AnEditedCellOfALinkedTableReachesTheModelOnlyWhileAutomaticUpdateIsOn()
        {
            using (var connection = new ApiConnection())
            using (var loaded = new LoadedAddIn())
            using (var shown = new Shown())
            using (var settings = new TableSettings(false, false))
            {
                var model = loaded.Link().Model;
                model.param().set("L", "2[m]");
                loaded.Click("parameters_all");

                loaded.Excel.Cell("B2").Value2 = "3[m]";
                // Automatic update is off, so the edit stays in the sheet and L keeps 2[m].
                Assert.Equal("2[m]", model.param().get("L"));

                settings.Automatic = true;
                loaded.Excel.Cell("B2").Value2 = "5[m]";

                Assert.Empty(shown.Texts);
                Assert.Equal("5[m]", model.param().get("L"));
                // The table's value column D2 is refreshed with the model's new value.
                Assert.Equal("5[m]", (string)loaded.Excel.Cell("D2").Value2);
            }
        }

        internal static object[] Row(LoadedAddIn loaded, string start, int length)
        {
            var first = loaded.Excel.Cell(start);
            var row = new object[length];
            for (var i = 0; i < length; i++)
            {
                // Offset[0, i] walks right along the row; Value2 gives doubles for numbers and
                // null for empty cells.
                row[i] = first.Offset[0, i].Value2;
            }
            return row;
        }
    }
}
