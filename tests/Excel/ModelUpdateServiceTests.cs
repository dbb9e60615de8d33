/*
 * Drives the Excel link's model update service against a linked workbook and model, then checks
 * what reached the model and what was written back to the sheet. Each test writes a link comment
 * into a header cell and fills the rows below it with LinkedModel.Fill. It then calls Update on
 * one cell, which builds a service from the host and runs UpdateMain there. xUnit creates the
 * class once per test, so each test gets its own LinkedModel, which Dispose releases afterwards.
 * Dialogs are answered through Answer, which must be set up before the Update that shows them.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Office.Interop.Excel;
using RallaVik;
using Rennetor.LiveLink.Excel.Core;
using Tests.ApplicationsLaunching;
using VelteLix.Util;
using Xunit;

namespace Tests.Excel
{
    public class ModelUpdateServiceTests : IDisposable
    {
        /// <summary>
        /// The link comment of a parameter table, with {0} filled by "on" or "off" for the split
        /// switch. The tests using "on" give each row a separate unit column.
        /// </summary>
        private const string ParameterLink = "RENNETOR Parameters\ntype=all\nsplit={0}\nresults=false";
        private readonly LinkedModel _Linked = new LinkedModel();

        public void Dispose()
        {
            _Linked.Dispose();
        }

        /// <summary>
        /// Creates a new update service on each call and runs it on the one cell given, normally
        /// the header cell that carries the link comment.
        /// </summary>
        private void Update(string cell)
        {
            _Linked.Host.CreateModelUpdateService(_Linked.Service, true, false).UpdateMain(_Linked.Host.Cell(cell));
        }

        /// <summary>
        /// Answers the next message box with the button of the given text, and returns its text
        /// (which Mono's message box keeps in a field of its own).
        /// </summary>
        private static Func<string> Answer(string button)
        {
            // Set by the script only once the dialog appears, so the returned function must be
            // read after Update, not before; until then it yields null.
            string shown = null;
            Ui.Script(form =>
            {
                // The null-conditional leaves the text null instead of throwing when the form has
                // no such field.
                shown = (string)form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(form);
                // Button texts may carry an ampersand for an access key, so it is stripped before
                // comparing; First throws if no button matches.
                form.Controls.OfType<Button>().First(b => b.Text.Replace("&", "") == button).PerformClick();
                return true;
            });
            return () => shown;
        }

        [Fact]
        public void AParameterTableIsPushedToTheModelAndKeepsItsNameAsItGrows()
        {
            var host = _Linked.Host;
            host.Cell("B2").AddComment(string.Format(ParameterLink, "off"));
            _Linked.Fill("B3", new object[] { "L", "2[mm]", "Length" }, new object[] { "n", 4, "Count" });

            // Sends the two rows at B3 and B4 (name, expression, description) and writes the
            // table's range back into the link comment.
            Update("B2");

            Assert.Equal("2[mm]", _Linked.Model.param().get("L"));
            Assert.Equal("Length", _Linked.Model.param().descr("L"));
            Assert.Equal("4", _Linked.Model.param().get("n"));
            var link = host.Cell("B2").Comment.Text();
            // The rewritten link keeps the original comment text at its start and appends the
            // file, name, range and header keys, here spanning $B$2:$E$4.
            Assert.StartsWith(string.Format(ParameterLink, "off") + "\nfilename=\"\"", link);
            Assert.Contains("namedrange=\"LLfEx_0001\"\nstartrange=\"$B$2\"\nendrange=\"$E$4\"\nheader=\"yes\"", link);
            Assert.Equal("=Sheet1!$B$2:$E$4", (string)host.Book.Names["LLfEx_0001"].RefersTo);
            Assert.Equal(XlLineStyle.xlContinuous, host.Sheet.Range["B2", "E4"].Borders[XlBordersIndex.xlEdgeBottom].LineStyle);

            // Changing C3 and adding a row at B5 grows the table by one row. The second update
            // must reuse LLfEx_0001 and move its end from E4 to E5 rather than add a second name.
            _Linked.Fill("C3", new object[] { "3[mm]" });
            _Linked.Fill("B5", new object[] { "w", "n/2", "Width" });
            Update("B2");

            Assert.Equal("3[mm]", _Linked.Model.param().get("L"));
            Assert.Equal("n/2", _Linked.Model.param().get("w"));
            Assert.Equal(new[] { "LLfEx_0001" }, host.NameList());
            Assert.Equal("=Sheet1!$B$2:$E$5", (string)host.Book.Names["LLfEx_0001"].RefersTo);
        }

        [Fact]
        public void ACopiedTableGetsANameOfItsOwn()
        {
            var host = _Linked.Host;
            host.Cell("A1").AddComment(string.Format(ParameterLink, "off"));
            _Linked.Fill("A2", new object[] { "L", "1", "" });
            Update("A1");
            // Copying the comment copies namedrange="LLfEx_0001" too. The update at F1 must give
            // the copy LLfEx_0002 and leave the first name on A1:D2.
            host.Cell("F1").AddComment(host.Cell("A1").Comment.Text());
            _Linked.Fill("F2", new object[] { "h", "2", "" });

            Update("F1");

            Assert.Equal("=Sheet1!$A$1:$D$2", (string)host.Book.Names["LLfEx_0001"].RefersTo);
            Assert.Equal("=Sheet1!$F$1:$I$2", (string)host.Book.Names["LLfEx_0002"].RefersTo);
            Assert.Contains("namedrange=\"LLfEx_0002\"", host.Cell("F1").Comment.Text());
        }

        [Fact]
        public void ASplitTableSendsValueAndUnitAsOneExpression()
        {
            _Linked.Host.Cell("A1").AddComment(string.Format(ParameterLink, "on"));
            // With split on, a row is name, value, unit and description. Value 2 with unit mm
            // arrives as 2[mm], while the empty unit leaves 7 unchanged.
            _Linked.Fill("A2", new object[] { "L", 2, "mm", "Length" }, new object[] { "k", 7, "", "Stiffness" });

            Update("A1");

            Assert.Equal("2[mm]", _Linked.Model.param().get("L"));
            Assert.Equal("7", _Linked.Model.param().get("k"));
            Assert.Equal("Stiffness", _Linked.Model.param().descr("k"));
        }

        [Fact]
        public void ASplitTableWithAnEarlierErrorCommentSendsEveryRow()
        {
            _Linked.Host.Cell("A1").AddComment(string.Format(ParameterLink, "on"));
            _Linked.Fill("A2", new object[] { "w", 3, "mm", "" }, new object[] { "L", 2, "mm", "" });
            // B3 is the value cell of the L row. The stale error comment there must not stop L
            // from being sent and must be removed by the update.
            _Linked.Host.Cell("B3").AddComment(string.Format(new Constants().ParameterExpressionError, "2[mm]"));

            Update("A1");

            Assert.Equal("2[mm]", _Linked.Model.param().get("L"));
            Assert.Equal("3[mm]", _Linked.Model.param().get("w"));
            Assert.Null(_Linked.Host.Cell("B3").Comment);
        }

        [Fact]
        public void AStepFunctionTakesItsSmoothingSwitchFromItsOwnRow()
        {
            _Linked.Model.func().create("step1", "Step");
            _Linked.Host.Cell("A1").AddComment("RENNETOR Function\ntag=\"step1\"\ntype=\"Step\"");
            // Fills B2 to B7 with one value per row. The asserts expect the first row's 0.5 to
            // become location and the fourth row's "on" to set smoothactive.
            _Linked.Fill("B2", new object[] { "0.5" }, new object[] { "0" }, new object[] { "1" }, new object[] { "on" }, new object[] { "0.1" }, new object[] { "2" });

            Update("A1");

            Assert.True(_Linked.Model.func("step1").getBoolean("smoothactive"));
            Assert.Equal("0.5", _Linked.Model.func("step1").getString("location"));
        }

        [Fact]
        public void DuplicatedParameterNamesAreShownAndCancelSendsNothing()
        {
            _Linked.Host.Cell("A1").AddComment(string.Format(ParameterLink, "off"));
            _Linked.Fill("A2", new object[] { "L", "1", "" }, new object[] { "L", "2", "" });
            // Answered before Update because the dialog appears during it. Cancel must leave the
            // model without either L row.
            var shown = Answer("Cancel");

            Update("A1");

            Assert.Contains("The following parameter names are duplicated: L", shown());
            Assert.Empty(_Linked.Model.param().varnames());
        }

        [Fact]
        public void VariablesAndAFunctionTableArePushedToTheModel()
        {
            var host = _Linked.Host;
            _Linked.Model.variable().create("var1");
            _Linked.Model.func().create("int1", "Interpolation");
            host.Cell("A1").AddComment("RENNETOR Variables\ntag=\"var1\"");
            _Linked.Fill("A2", new object[] { "v", "L*2", "Speed" }, new object[] { "h", "v/2", "Height" });
            // A2 and A3 carry Variable comments of their own on top of the Variables table at A1.
            host.Cell("A2").AddComment("RENNETOR Variable\ntag=\"var1\"");
            host.Cell("A3").AddComment("RENNETOR Variable\ntag=\"var1\"");
            host.Cell("E1").AddComment("RENNETOR Function\ntag=\"int1\"\ntype=\"Interpolation\"");
            _Linked.Fill("E2", new object[] { 0, 1 }, new object[] { 1, 4 });
            // E4 stays empty. The asserted table holds only the first two rows, so the row at E5
            // past the gap is not sent.
            _Linked.Fill("E5", new object[] { 5, 5 });

            Update("A1");
            Update("E1");

            Assert.Equal("L*2", _Linked.Model.variable("var1").get("v"));
            Assert.Equal("v/2", _Linked.Model.variable("var1").get("h"));
            Assert.Equal(new[] { new[] { "0", "1" }, new[] { "1", "4" } }, _Linked.Model.func("int1").getStringMatrix("table"));
        }

        [Fact]
        public void ACellOutsideTheLinkShowsThatNoLinkIsFound()
        {
            _Linked.Host.Cell("A1").AddComment(string.Format(ParameterLink, "off"));
            _Linked.Fill("A2", new object[] { "L", "1", "" });
            var shown = Answer("OK");

            // Updating from A2, a data row rather than the commented header, shows the no-link
            // message and sends nothing.
            Update("A2");

            Assert.Contains("No Link to RENNETOR data is found at this location", shown());
            Assert.Empty(_Linked.Model.param().varnames());
        }

        [Fact]
        public void WhenTheServerRefusesTheRefusalReachesTheCallerWithItsMessage()
        {
            _Linked.Host.Cell("A1").AddComment(string.Format(ParameterLink, "off"));
            _Linked.Fill("A2", new object[] { "L", "1", "" });
            // Removing model1 makes the update refer to an object the server no longer has.
            ModelUtil.remove("model1");

            var refused = Assert.ThrowsAny<CsServerException>(() => Update("A1"));

            var resolver = new CsServerExceptionInfoResolver(_Linked.Host.CreateLocalisationResolver());
            Assert.Equal("Unknown object", resolver.GetCsServerExceptionMessage(refused));
            // The refused update writes no namedrange key back into the link comment.
            Assert.DoesNotContain("namedrange", _Linked.Host.Cell("A1").Comment.Text());
        }
    }
}
