/*
 * Drives the add-in's study and result commands through ribbon clicks against a linked model on a
 * live server connection. Each test then checks both the model's state and what was written into
 * the sheet's cells and cell comments. Solvable builds the common starting model. ClickQuietly and
 * Quietly run a click under a UI script whose last step records and closes any form that appears,
 * so a null return means no message was shown; each test asserts that first. Chosen answers the
 * pick-list dialogs by taking their first entry.
 */
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Microsoft.Office.Core;
using Tests.ApplicationsLaunching;
using Tests.ModelApi;
using VelteLix;
using Xunit;

namespace Tests.ExcelAddIn
{
    /// <summary>
    /// Studies solved and results written into the sheet, through the ribbon's clicks.
    /// </summary>
    public class ResultsAndStudyTests
    {
        /// <summary>
        /// A linked model with a parameter L = 2[m] and a study std1 of one stationary step.
        /// </summary>
        private static Model Solvable(LoadedAddIn loaded)
        {
            // The model comes from the add-in's link, so the commands clicked later act on this
            // same model.
            var model = loaded.Link().Model;
            model.param().set("L", "2[m]");
            // Only std1 is created here, so it is always the first study; tests that need a second
            // study add it themselves.
            model.study().create("std1").create("stat", "Stationary");
            return model;
        }

        /// <summary>
        /// Clicks the id while a script closes any message the click shows; returns that message.
        /// </summary>
        private static string ClickQuietly(LoadedAddIn loaded, string id, params System.Func<Form, bool>[] steps)
        {
            return Quietly(() => loaded.Click(id), steps);
        }

        /// <summary>
        /// Shared by clicks on ribbon ids and by dynamic menu selections, which are not plain ids.
        /// </summary>
        private static string Quietly(System.Action click, params System.Func<Form, bool>[] steps)
        {
            // Stays null unless a form appears; the tests read null as a command that ran without
            // a message.
            string shown = null;
            // The recording step is appended after the caller's steps and returns true for any
            // form. It records the form's title joined with its message and closes the form so the
            // click can return. For a form without the message field Message yields null, so only
            // the title is recorded.
            using (Ui.Script(steps.Concat(new System.Func<Form, bool>[] { form => { shown = form.Text + Message(form); form.Close(); return true; } }).ToArray()))
                click();
            return shown;
        }

        private static string Message(Form form)
        {
            // Reads the private msgbox_text field by reflection; the null-conditional makes a form
            // lacking that field give null instead of throwing.
            return (string)form.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)?.GetValue(form);
        }

        /// <summary>
        /// Always picks index 0 and confirms with ok, so the list's order decides which item a test
        /// gets; returning true lets it end a &amp;&amp; guard in a script step.
        /// </summary>
        private static bool Chosen(Form form, string list)
        {
            ((ListControl)Ui.Find<Control>(form, list)).SelectedIndex = 0;
            Ui.Find<Button>(form, "ok").PerformClick();
            return true;
        }

        [Fact]
        public void ComputeSolvesTheFirstStudyAndListsTheStudiesInTheStudyMenu()
        {
            using (var connection = new ApiConnection())
            using (var loaded = new LoadedAddIn())
            {
                var model = Solvable(loaded);
                // A second, transient study that compute must leave unsolved but that the study
                // menu must still list after std1.
                model.study().create("std2").create("time", "Transient");

                var shown = ClickQuietly(loaded, "study_compute");

                Assert.True(shown == null, shown);
                // Exactly one solution exists, so compute solved std1 only, and its data set dset1
                // now points at that solution.
                Assert.Equal(new[] { "sol1" }, model.sol().tags());
                Assert.Equal("Stationary", model.sol("sol1").getType());
                Assert.Equal("sol1", model.result().dataset("dset1").getString("solution"));
                // The dynamic menu's content is XML; each child element carries a study's tag, in
                // model order.
                var menu = XElement.Parse(loaded.Ribbon.GetContent(new RibbonControl("dynamicmenu_study")));
                Assert.Equal(new[] { "std1", "std2" }, menu.Elements().Select(e => (string)e.Attribute("tag")));
            }
        }

        [Fact]
        public void AStudyMenuItemSolvesItsStudy()
        {
            using (var connection = new ApiConnection())
            using (var loaded = new LoadedAddIn())
            {
                var model = Solvable(loaded);
                model.study().create("std2").create("time", "Transient");
                // Computing first leaves the study menu listing both studies, and its last entry
                // is std2.
                ClickQuietly(loaded, "study_compute");
                var item = XElement.Parse(loaded.Ribbon.GetContent(new RibbonControl("dynamicmenu_study"))).Elements().Last();

                // The selection passes the item's own id and tag, as the ribbon would.
                var shown = Quietly(() => loaded.Ribbon.DynamicMenuItemSelected(new RibbonControl((string)item.Attribute("id"), (string)item.Attribute("tag"))));

                Assert.True(shown == null, shown);

                // The new solution sol2 is transient and belongs to std2, so the item solved its
                // own study and not the first one.
                Assert.Equal("Transient", model.sol("sol2").getType());
                Assert.Equal("std2", model.sol("sol2").study());
            }
        }

        [Fact]
        public void TheSweepDialogSetsTheSweptValuesAndSolves()
        {
            using (var connection = new ApiConnection())
            using (var loaded = new LoadedAddIn())
            {
                // Built by hand rather than with Solvable because the study needs a parametric
                // sweep over L, starting from the list 1, 2, ahead of its stationary step.
                var model = loaded.Link().Model;
                model.param().set("L", "2[m]");
                var study = model.study().create("std1");
                var sweep = study.create("param", "Parametric");
                sweep.set("pname", new[] { "L" });
                sweep.set("plistarr", new[] { new[] { 1.0, 2.0 } });
                study.feature().create("stat", "Stationary");

                var shown = ClickQuietly(loaded, "study_sweep", form =>
                {
                    var grid = Ui.Find<DataGridView>(form, "data");
                    // The values column is found by its bound property, not by its position.
                    var values = grid.Columns.Cast<DataGridViewColumn>().Single(c => c.DataPropertyName == "ParameterValues");
                    // Row 0 is the sweep's only parameter, L; the space-separated text 1 2 3
                    // replaces its list.
                    grid.Rows[0].Cells[values.Index].Value = "1 2 3";
                    Ui.Find<Button>(form, "button_ok").PerformClick();
                    return true;
                });

                Assert.True(shown == null, shown);
                // The dialog wrote the three values back as one list, and the study was solved as
                // a parametric solution.
                Assert.Equal(new[] { new[] { 1.0, 2.0, 3.0 } }, sweep.getDoubleMatrix("plistarr"));
                Assert.Equal("Parametric", model.sol("sol1").getType());
            }
        }

        [Fact]
        public void DerivedValuesAreWrittenAtTheActiveCellWithTheirLink()
        {
            using (var connection = new ApiConnection())
            using (var loaded = new LoadedAddIn())
            {
                var model = Solvable(loaded);
                model.study("std1").run();
                // internal_1 is created before gev1, yet choosing the first offered name writes
                // gev1, so internal_1 is not first in the names list.
                model.result().numerical().create("internal_1", "EvalGlobal");
                var evaluation = model.result().numerical().create("gev1", "EvalGlobal");
                evaluation.set("data", "dset1");
                evaluation.set("expr", "2*L");

                // The guard returns false for any form other than the derived values dialog, which
                // leaves those forms to the recording step.
                var shown = ClickQuietly(loaded, "results_derived", form => form is Rennetor.LiveLink.Excel.Ribbon.DerivedValuesForm && Chosen(form, "names"));

                Assert.True(shown == null, shown);
                // The header carries the expression and its unit; with L = 2 m, the value below it
                // is 2*L = 4.
                Assert.Equal("2*L (m)", (string)loaded.Excel.Cell("A1").Value2);
                Assert.Equal(4.0, (double)loaded.Excel.Cell("A2").Value2);
                Assert.Contains("RENNETOR DerivedValues\ntag=\"gev1\"", loaded.Excel.Cell("A1").Comment.Text());
                Assert.Equal("new", evaluation.getString("table"));
            }
        }

        [Fact]
        public void DerivedValuesWithoutASolutionAreRefusedWithAWarning()
        {
            using (var connection = new ApiConnection())
            using (var loaded = new LoadedAddIn())
            {
                // The evaluation exists but std1 is never run, so there is no solution to
                // evaluate.
                Solvable(loaded).result().numerical().create("gev1", "EvalGlobal");

                var shown = ClickQuietly(loaded, "results_derived");

                Assert.Contains("No solution data available", shown);
                // The refusal writes nothing into the sheet, not even a header.
                Assert.Null(loaded.Excel.Cell("A1").Value2);
            }
        }

        [Fact]
        public void AChosenTableIsWrittenWithItsHeaders()
        {
            using (var connection = new ApiConnection())
            using (var loaded = new LoadedAddIn())
            {
                var model = loaded.Link().Model;
                model.result().table().create("tbl1", "Table").addColumns(new[] { "t (s)", "T (K)" }, new[] { new[] { 0.0, 293.0 }, new[] { 1.0, 300.5 } });

                var shown = ClickQuietly(loaded, "results_tables", form => form is Rennetor.LiveLink.Excel.Ribbon.TablesForm && Chosen(form, "tables"));

                Assert.True(shown == null, shown);
                // Headers fill row 1 and each table row follows beneath, left to right; for
                // example, the second row 1.0, 300.5 lands in A3 and B3.
                Assert.Equal(new object[] { "t (s)", "T (K)", 0.0, 293.0, 1.0, 300.5 },
                    new[] { "A1", "B1", "A2", "B2", "A3", "B3" }.Select(a => (object)loaded.Excel.Cell(a).Value2));
                Assert.Contains("tag=\"tbl1\"", loaded.Excel.Cell("A1").Comment.Text());
            }
        }

        [Fact]
        public void UpdateEvaluatesALinkedPointEvaluationOnTheNewSolution()
        {
            using (var connection = new ApiConnection())
            using (var loaded = new LoadedAddIn())
            {
                var model = Solvable(loaded);
                model.study("std1").run();
                // A link comment laid down by hand in the point-evaluation format, with data set
                // dset1, expression L/2 and indexes 1,2; the other fields are left empty.
                loaded.Excel.Cell("A1").AddComment(string.Format(new Rennetor.LiveLink.Excel.Core.Constants().FormatEvalpoint,
                    "dset1", "L/2", "1,2", "", "", "", "", "", "", "", "", "", "", ""));
                // L changes to 3 m and the study is solved again, so the update must evaluate on
                // the new solution, where L/2 = 1.5.
                model.param().set("L", "3[m]");
                model.study("std1").run();

                var shown = ClickQuietly(loaded, "results_update");

                Assert.True(shown == null, shown);
                // Row 1 holds the kind and the expression with its unit. Each index then gets its
                // own row, 1 and 2, each with the value 1.5.
                Assert.Equal(new object[] { "Point", "L/2 (m)", 1.0, 1.5, 2.0, 1.5 },
                    new[] { "A1", "B1", "A2", "B2", "A3", "B3" }.Select(a => (object)loaded.Excel.Cell(a).Value2));
                // The rewritten comment keeps the indexes.
                Assert.Contains("idx=\"1,2\"", loaded.Excel.Cell("A1").Comment.Text());
            }
        }

        [Fact]
        public void ClearAndEvaluateAllRefillsTheTablesOfTheDerivedValues()
        {
            using (var connection = new ApiConnection())
            using (var loaded = new LoadedAddIn())
            {
                var model = Solvable(loaded);
                model.study("std1").run();
                // tbl1 starts with a stale row, 1.0, that clearing must drop.
                model.result().table().create("tbl1", "Table").addRow(new[] { 1.0 });
                // gev1 writes L*L into tbl1; gev2 names no table.
                model.result().numerical().create("gev1", "EvalGlobal").set("data", "dset1").set("expr", "L*L").set("table", "tbl1");
                model.result().numerical().create("gev2", "EvalGlobal").set("data", "dset1").set("expr", "L+1[m]");

                var shown = ClickQuietly(loaded, "results_clear_and_evaluate_all");

                Assert.True(shown == null, shown);
                // Only the fresh result remains: L*L = 2 m times 2 m = 4.
                Assert.Equal(new[] { new[] { 4.0 } }, model.result().table("tbl1").getReal());
                // The header text between the parentheses is the unit, m^2 for L*L.
                Assert.Equal(new[] { "m^2" }, model.result().table("tbl1").getColumnHeaders().Select(h => h.Substring(h.IndexOf('(') + 1).TrimEnd(')')));
                // gev2 was given a table of its own, holding L+1[m] = 3.
                Assert.Equal(new[] { new[] { 3.0 } }, model.result().table(model.result().numerical("gev2").getString("table")).getReal());
            }
        }
    }
}
