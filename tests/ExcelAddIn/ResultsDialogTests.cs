/*
 * Checks the interpolation and particle commands at the dialog stage. The tests cover which data
 * sets the dialogs list, which inputs they refuse with a message, and, for a valid interpolation,
 * the values written below the active cell. Each test scripts the dialogs through Ui.Script and
 * uses Message to close a message box and keep its text.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Rennetor.LiveLink.Excel.Ribbon;
using Tests.ApplicationsLaunching;
using Tests.ModelApi;
using VelteLix;
using Xunit;

namespace Tests.ExcelAddIn
{
    /// <summary>
    /// The result commands whose dialogs the user fills in: what they offer and what they refuse
    /// before they ask the server for values.
    /// </summary>
    public class ResultsDialogTests
    {
        /// <summary>
        /// Closes the form before returning; a form with a private msgbox_text field yields that
        /// text, and any other form yields its title.
        /// </summary>
        private static string Message(Form form)
        {
            var message = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            form.Close();
            return message == null ? form.Text : (string)message.GetValue(form);
        }

        [Fact]
        public void InterpolationOffersTheSolutionsDataSetsAndRefusesCoordinatesOfTheWrongWidthOrUnderTheResult()
        {
            using (var connection = new ApiConnection())
            using (var loaded = new LoadedAddIn())
            {
                Model model = loaded.Link().Model;
                // A two-dimensional geometry, which the wrong-width case below relies on.
                model.geom().create("geom1", 2);
                model.sol().create("sol1");
                model.result().dataset().create("dset1", "Solution");
                model.result().dataset("dset1").label("Study 1/Solution 1");
                model.result().dataset("dset1").set("geom", "geom1");
                model.result().dataset("dset1").set("solution", "sol1");
                // A mesh data set alongside the solution data set; only the solution data set is
                // to be offered.
                model.result().dataset().create("mesh1", "Mesh");
                // Three columns by two rows of coordinates, A1:C2.
                foreach (var cell in new[] { "A1", "B1", "C1", "A2", "B2", "C2" })
                    loaded.Excel.Cell(cell).Value2 = 1.5;
                loaded.Excel.Cell("E1").Select();

                var shown = new List<string>();
                string[] offered = null;
                // The first pass gives three columns for a two-dimensional geometry. The second
                // gives two columns, but with B2, inside the range, as the active cell where
                // results would be written.
                foreach (var range in new[] { "A1:C2", "A1:B2" })
                {
                    if (range == "A1:B2")
                        loaded.Excel.Cell("B2").Select();
                    using (Ui.Script(
                        form =>
                        {
                            // Returning false leaves other forms to the next step, which records
                            // and closes the refusal message.
                            if (!(form is SelectInterpolationForm))
                                return false;
                            var dataSets = Ui.Find<ComboBox>(form, "dataset");
                            offered = new string[dataSets.Items.Count];
                            dataSets.Items.CopyTo(offered, 0);
                            Ui.Find<TextBox>(form, "expression").Text = "T";
                            Ui.Find<TextBox>(form, "range").Text = range;
                            Ui.Find<Button>(form, "ok").PerformClick();
                            return true;
                        },
                        form => { shown.Add(Message(form)); return true; }))
                        loaded.Click("results_interp");
                }

                // The combo lists only the solution data set, shown as its label followed by its
                // tag in parentheses.
                Assert.Equal(new[] { "Study 1/Solution 1 (dset1)" }, offered);
                Assert.Equal(2, shown.Count);
                Assert.Contains("columns are required", shown[0]);
                Assert.Contains("Overlapping ranges are not permitted", shown[1]);
                // Neither refusal wrote anything at E1.
                Assert.Null(loaded.Excel.Cell("E1").Value2);
            }
        }

        [Fact]
        public void InterpolationWritesTheExpressionAtEachRowsCoordinatesBelowTheActiveCell()
        {
            using (var connection = new ApiConnection())
            using (var loaded = new LoadedAddIn())
            {
                Model model = loaded.Link().Model;
                model.param().set("L", "2[m]");
                model.geom().create("geom1", 2);
                model.study().create("std1").create("stat", "Stationary");
                model.study("std1").run();
                // Two coordinate rows, (1, 2) and (3, 4).
                loaded.Excel.Cell("A1").Value2 = 1.0;
                loaded.Excel.Cell("B1").Value2 = 2.0;
                loaded.Excel.Cell("A2").Value2 = 3.0;
                loaded.Excel.Cell("B2").Value2 = 4.0;
                loaded.Excel.Cell("E1").Select();

                using (Ui.Script(form =>
                {
                    Ui.Find<TextBox>(form, "expression").Text = "L+x*y";
                    Ui.Find<TextBox>(form, "range").Text = "A1:B2";
                    Ui.Find<Button>(form, "ok").PerformClick();
                    return true;
                }))
                    loaded.Click("results_interp");

                // With L = 2, L+x*y gives 2+1*2 = 4 for the first row and 2+3*4 = 14 for the
                // second, written down from the active cell E1.
                Assert.Equal(4.0, loaded.Excel.Cell("E1").Value2);
                Assert.Equal(14.0, loaded.Excel.Cell("E2").Value2);
                // The interpolation leaves no numerical feature behind in the model.
                Assert.Empty(model.result().numerical().tags());
            }
        }

        [Fact]
        public void ParticleDataIsRefusedWithoutAParticleDataSet()
        {
            using (var connection = new ApiConnection())
            using (var loaded = new LoadedAddIn())
            {
                Model model = loaded.Link().Model;
                // Only a Solution data set exists, none of the particle kind.
                model.result().dataset().create("dset1", "Solution");

                string shown = null;
                using (Ui.Script(form => { shown = Message(form); return true; }))
                    loaded.Click("results_particle");
                Assert.Contains("No particle data set available", shown);
            }
        }

        [Fact]
        public void ParticleDialogShowsTheCountAndTimesOfTheDataSetChosen()
        {
            using (var connection = new ApiConnection())
            using (var loaded = new LoadedAddIn())
            {
                Model model = loaded.Link().Model;
                // Particle tracing on geom1, with qx and qy as the position variables.
                model.physics().create("pt", "ParticleTracing", "geom1", new[] { "qx", "qy" });
                var times = new[] { new[] { "0", "1" }, new[] { "0", "0.5", "1" } };
                for (int i = 1; i <= 2; i++)
                {
                    // Study i selects entities 1 to i+1, so the two data sets match the 2 and 3
                    // points asserted below.
                    model.physics("pt").selection().set(Enumerable.Range(1, i + 1).ToArray());
                    model.study().create("std" + i).create("time", "Time");
                    model.study("std" + i).run();
                    // Each solution gets its own output times: 0 1 for the first and 0 0.5 1 for
                    // the second.
                    model.sol("sol" + i).create("t1", "Time").set("tlist", times[i - 1]);
                    model.result().dataset().create("part" + i, "Particle");
                    model.result().dataset("part" + i).set("solution", "sol" + i).set("posdof", new[] { "qx", "qy" });
                }

                var shown = new List<string>();
                using (Ui.Script(form =>
                {
                    if (!(form is ParticlesForm))
                        return false;
                    var count = Ui.Find<TextBox>(form, "text_size");
                    var listed = Ui.Find<ListBox>(form, "timesListBox");
                    // Records the count box and the listed times both before and after choosing
                    // the second data set, so the dialog must refresh both when the selection
                    // changes.
                    shown.Add(count.Text + ": " + string.Join(" ", listed.Items.Cast<string>()));
                    Ui.Find<ComboBox>(form, "comboBox_dataset").SelectedIndex = 1;
                    shown.Add(count.Text + ": " + string.Join(" ", listed.Items.Cast<string>()));
                    form.Close();
                    return true;
                }))
                    loaded.Click("results_particle");
                Assert.Equal(new[] { "2 points: 0 1", "3 points: 0 0.5 1" }, shown);
            }
        }
    }
}
