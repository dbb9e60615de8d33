/*
 * Checks the 5.3 bridge's non-export requests against a fresh session: how the plug-in composes
 * its bridges, parameter reads and writes, unit lookup, opening, saving, selecting and closing
 * documents, quitting, and the example program's command-line runner. Requests report success as 1
 * and failure as 0, with the reason left in LastError. The tests read that value after each
 * failing call, and some calls that come later in a test depend on the documents the earlier calls
 * opened or closed.
 */
using System.IO;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using AutoCADHost;
using Rennetor.LiveLink.AutoCAD.Bridge;
using Xunit;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace Tests.AutoCAD
{
    public class RequestTests : AutoCADSession
    {
        [Fact]
        public void ThePluginComposesTheBridgeOfEveryReleaseOnItself()
        {
            // The plug-in carries one bridge for each of four releases, compared here sorted by
            // type name.
            Assert.Equal(new[] { "Bridge51", "Bridge52", "Bridge52a", "Bridge53" },
                         Plugin.Bridges.Select(b => b.GetType().Name).OrderBy(n => n));
            // Every bridge shares the plug-in itself as its transaction manager and its state
            // manager.
            Assert.All(Plugin.Bridges, b => Assert.Same(Plugin, b.TransactionManager));
            Assert.All(Plugin.Bridges, b => Assert.Same(Plugin, b.StateManager));
        }

        [Fact]
        public void ParametersAreSentAsNameUnitAndValueAndSetByName()
        {
            string warning = "";
            // Null asks for every parameter, and the answer is a flat list of name, unit and value
            // triples.
            Assert.Equal(new[] { "width", "Millimeters", "25" }, Bridge.getParameterInfo(null, ref warning));
            Assert.Equal(1, Bridge.setEquations(1, new[] { "width" }, new[] { "30.5" }));
            Assert.Equal(new[] { "width", "Millimeters", "30.5" }, Bridge.getParameterInfo(new[] { "width" }, ref warning));
            // A value that is no number is not taken for set.
            Assert.Throws<System.FormatException>(() => Bridge.setEquations(1, new[] { "width" }, new[] { "12+3" }));
            Assert.Equal("", warning);

            Assert.Empty(Bridge.getParameterInfo(new[] { "depth" }, ref warning));
            // Asking for names that do not exist returns an empty list and leaves the warning "no
            // matching parameters".
            Assert.Equal("no matching parameters", warning);
        }

        [Fact]
        public void ADrawingWithoutParametersWarnsThatNoneAreSelected()
        {
            string empty = Path.Combine(Folder, "empty.dwg");
            new Database(true, true).SaveAs(empty, DwgVersion.Current);
            Bridge.openModel(empty);
            string warning = "";
            Assert.Empty(Bridge.getParameterInfo(null, ref warning));
            // A drawing that has no parameters at all gives a different warning from a name that
            // does not match.
            Assert.Equal("no parameters selected", warning);
        }

        [Fact]
        public void TheUnitIsTheDrawingsElseTheDefaultTargetElseUndefined()
        {
            Assert.Equal("Millimeters", Bridge.getGeomUnit(1));
            // Argument 1 asks for the length unit and argument 2 gives "deg".
            Assert.Equal("deg", Bridge.getGeomUnit(2));

            ActiveDocument.Database.Insunits = UnitsValue.Undefined;
            // Once the drawing's own unit is Undefined, the system variable decides: 6 gives
            // Meters, and 0 leaves the unit as "undefined".
            Application.SetSystemVariable("INSUNITSDEFTARGET", (short)6);
            Assert.Equal("Meters", Bridge.getGeomUnit(1));
            Application.SetSystemVariable("INSUNITSDEFTARGET", (short)0);
            Assert.Equal("undefined", Bridge.getGeomUnit(1));

            // With no unit the exported files name none.
            Bridge.setObjectTypeFilter(12);
            var document = ActiveDocument;
            var files = Bridge.exportModel2(SimulationPath("assoc.txt"));
            // With no unit, the selections file leaves the LengthUnit line out entirely instead of
            // writing "undefined".
            Assert.DoesNotContain("LengthUnit", File.ReadAllText(files.First(f => f.EndsWith(".txt"))));
            WaitForCommandLine(document);
        }

        [Fact]
        public void DocumentsAreOpenedSavedSelectedAndClosed()
        {
            string sample = Path.Combine(Folder, "sample.dwg");
            string copy = Path.Combine(Folder, "copy.dwg");
            // getFileName gives the full path of the sample drawing, and objectType gives "".
            Assert.Equal(sample, Bridge.queryFeatureType("getFileName"));
            Assert.Equal("", Bridge.queryFeatureType("objectType"));
            Assert.Equal(1, Bridge.saveModel(copy));
            Assert.Equal(1, Bridge.openModel(copy));
            // Document names come back ending in a "\0" terminator.
            Assert.Equal(copy + "\0", Bridge.getActiveDocument(0));

            Assert.Equal(1, Bridge.selectDocument(1, new[] { sample }));
            Assert.Equal(sample + "\0", Bridge.getActiveDocument(0));
            // A drawing that is not open cannot be selected; the call returns 0 and sets
            // LastError.
            Assert.Equal(0, Bridge.selectDocument(1, new[] { Path.Combine(Folder, "other.dwg") }));
            Assert.Equal("The_specified_document_is_not_open_in_AutoCAD", Bridge.LastError);

            Assert.Equal(1, Bridge.close());
            // Two closes are needed to shut both the copy and the sample; only after that does
            // getActiveDocument return null.
            Assert.Equal(1, Bridge.close());
            Assert.Null(Bridge.getActiveDocument(0));
            Assert.Equal("No_document_open_in_AutoCAD", Bridge.LastError);
            Assert.Equal(0, Bridge.selectDocument(1, new[] { sample }));
            // With nothing open, select, close and export all fail with the same error.
            Assert.Equal(0, Bridge.close());
            Assert.Empty(Bridge.exportModel2(SimulationPath("assoc.txt")));
            Assert.Equal("No_document_open_in_AutoCAD", Bridge.LastError);

            Assert.Equal(0, Bridge.openModel(Path.Combine(Folder, "missing.dwg")));
            Assert.Equal("Open_model_failed", Bridge.LastError);
        }

        [Fact]
        public void InTestModeTheDocumentIsKnownByItsNameUntilClosed()
        {
            // A leading "?" opens the drawing in test mode, where it is then known by its bare
            // file name.
            Assert.Equal(1, Bridge.openModel("?" + Path.Combine(Folder, "sample.dwg")));
            Assert.Equal("sample.dwg\0", Bridge.getActiveDocument(0));
            // Only the full file name selects the document now.
            Assert.Equal(0, Bridge.selectDocument(1, new[] { "sample" }));
            Assert.Equal(1, Bridge.close());
            Assert.Null(Bridge.getActiveDocument(0));
        }

        [Fact]
        public void QuitEndsAutoCADAndClosesTheBridgesServices()
        {
            Bridge.quit();
            Assert.True(Application.HasQuit);
            Assert.Equal(0, Application.DocumentManager.Count);
            // Closed bridges start again when a new session loads the plug-in.
            var plugin = Program.StartAutoCAD(Folder);
            // Dispose skips Terminate once AutoCAD has quit, so the plug-in started here is
            // terminated by the test itself.
            Assert.Equal(4, plugin.Bridges.Count);
            plugin.Terminate();
        }

        [Fact]
        public void TheExampleRunsTheRequestsOfItsCommandLine()
        {
            var output = new StringWriter();
            // Each request is a name, optionally followed by a colon and an argument, and
            // Program.Run writes its result to the output.
            foreach (string request in new[] { "getGeomUnit:1", "getParameterInfo", "exportModel2:assoc.txt", "close", "getActiveDocument:0" })
                Program.Run(Bridge, request, Folder, output);
            // The trailing carriage returns are trimmed so that whole-line matches also work with
            // Windows line endings.
            string[] lines = output.ToString().Split('\n').Select(l => l.TrimEnd('\r')).ToArray();
            Assert.Contains("getGeomUnit:1: Millimeters", lines);
            Assert.Contains("getParameterInfo: 3 entries: width | Millimeters | 25", lines);
            // The exported files are listed on indented lines, and the drawing copy is named after
            // the sample with _0.dwg appended.
            Assert.Contains(lines, l => l.StartsWith("  ") && l.Contains("sample.dwg_0.dwg"));
            Assert.Contains("getActiveDocument:0: (null)", lines);
            // After the close, a failing request prints its error and details on an indented line;
            // here the details are empty.
            Assert.Contains("  last error: No_document_open_in_AutoCAD; details: ", lines);
        }
    }
}
