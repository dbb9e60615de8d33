/*
 * Sends requests through the add-in's service to the test session's document. It sets and reads
 * named parameters and exports geometry together with a file of body and material ids. It also
 * opens, saves, selects and closes documents, reads geometry units, and shows how requests behave
 * when no document is open. Failures return 0, null or empty and leave a key in getLastError;
 * getLastErrorDetails gives the item followed by two NUL characters.
 */
using System.IO;
using System.Linq;
using SolidEdgeFramework;
using Xunit;

namespace Tests.SolidEdge
{
    public class RequestTests : SolidEdgeTestSession
    {
        [Fact]
        public void NamedParametersAreSentAsNameUnitAndValueAndSetByName()
        {
            string warning = "";
            // setEquations takes a count, the names and the values, and returns 1 when every name
            // is set.
            Assert.Equal(1, Service.setEquations(2, new[] { "Length", "Count" }, new[] { "25.5", "6" }));
            // Results come as name, unit and value triples in the order asked for. The unknown
            // Depth is skipped without a warning, and Count has an empty unit.
            Assert.Equal(new[] { "Count", "", "6", "Length", "mm", "25.5" }, Service.getParameterInfo(new[] { "Count", "Depth", "Length" }, ref warning));
            Assert.Equal("", warning);

            // One unknown name makes the call return 0 and names Depth in the details, yet Width
            // is still set to 12, as read back next.
            Assert.Equal(0, Service.setEquations(2, new[] { "Depth", "Width" }, new[] { "3", "12" }));
            Assert.Equal("Updating_parameters_failed", Service.getLastError());
            Assert.Equal("Depth\0\0", Service.getLastErrorDetails());
            Assert.Equal("12", Service.getParameterInfo(new[] { "Width" }, ref warning)[2]);
        }

        [Fact]
        public void TheExportSavesTheGeometryAndWritesEachBodysMaterialSelectionAtItsLowestAssociatedEntity()
        {
            string ids = Path.Combine(Folder, "ids.txt");
            // exportModel3 returns the files it wrote, here exactly one, which contains the Body1
            // entry. The ids file gets one line per field of the body's material selection.
            var files = Service.exportModel3(ids, 0);
            Assert.Equal("", Service.getLastError());
            Assert.Contains("body\tBody1", File.ReadAllText(files.Single()));
            Assert.Equal(new[] { "BodyId: Body1", "SelectionId: Solid Edge Materials Steel", "SelectionName: Steel",
                                 "SelectionLevel: 3", "InstanceIDSel: Obj1", "BodySel: BodyMinVertex$3" }, File.ReadAllLines(ids));

            // Faces alone: the lowest face; all bodies: the hidden sheet too, without material.
            Service.setAssocFlags(4);
            Service.exportModel2(ids);
            // With the new flags the first five lines repeat, the body selection now points at a
            // face, and the Sheet body follows with only its id.
            Assert.Equal(new[] { "BodySel: BodyMinFace$7", "BodyId: Sheet" }, File.ReadAllLines(ids).Skip(5));

            // Surfaces only: the visible bodies hold none.
            Service.setObjectTypeFilter(4);
            Assert.Empty(Service.exportModel3(ids, 0));
            Assert.Equal("The_Solid_Edge_document_contains_no_geometry", Service.getLastError());
        }

        [Fact]
        public void WithoutADocumentTheRequestsReportThatNoneIsOpen()
        {
            // After close succeeds, each request fails in its own way: null, empty, 0 or an empty
            // unit. A second close returns 0 and sets the no-document key.
            Assert.Equal(1, Service.close());
            string warning = "";
            Assert.Null(Service.getParameterInfo(null, ref warning));
            Assert.Null(Service.getActiveDocument(0));
            Assert.Empty(Service.exportModel3(Path.Combine(Folder, "ids.txt"), 1));
            Assert.Equal(0, Service.setEquations(1, new[] { "Length" }, new[] { "1" }));
            Assert.Equal("", Service.getGeomUnit(1));
            Assert.Equal(0, Service.close());
            Assert.Equal("No_document_open_in_Solid_Edge", Service.getLastError());
        }

        [Fact]
        public void DocumentsAreOpenedSavedSelectedAndClosedAndQuitEndsSolidEdge()
        {
            string sample = Path.Combine(Folder, "sample.par");
            string copy = Path.Combine(Folder, "copy.par");
            // queryFeatureType("fileName") gives the active document's full path.
            Assert.Equal(sample, Service.queryFeatureType("fileName"));
            // Saving under a new name leaves copy.par open alongside the reopened sample;
            // getActiveDocument ends the path with a NUL.
            Assert.Equal(1, Service.saveModel(copy));
            Assert.Equal(1, Service.openModel(sample));
            Assert.Equal(sample + "\0", Service.getActiveDocument(0));

            // The name matches the open document's file name regardless of case and makes copy.par
            // active; a name that is not open fails.
            Assert.Equal(1, Service.selectDocument(1, new[] { "COPY.PAR" }));
            Assert.Equal(copy + "\0", Service.getActiveDocument(0));
            Assert.Equal(0, Service.selectDocument(1, new[] { "other.par" }));
            Assert.Equal("The_specified_document_is_not_open_in_Solid_Edge", Service.getLastError());

            Assert.Equal(0, Service.openModel(Path.Combine(Folder, "missing.par")));
            Assert.Equal("Open_model_failed\0\0", Service.getLastErrorDetails());
            // Closing the active copy makes sample.par active again.
            Assert.Equal(1, Service.close());
            Assert.Equal(sample + "\0", Service.getActiveDocument(0));

            // quit ends the application and leaves no documents.
            Service.quit();
            Assert.True(Session.Application.HasQuit);
            Assert.Equal(0, Session.Application.Documents.Count);
        }

        [Fact]
        public void TheGeometryUnitsAreTheDocumentsLengthAndAngleUnits()
        {
            // Setting the distance unit to inches changes what getGeomUnit(1) reports; 2 gives the
            // angle unit, and 3 is refused with an empty string and a failure detail.
            ActiveDocument.UnitsOfMeasure[SolidEdgeConstants.UnitTypeConstants.igUnitDistance] = "in";
            Assert.Equal("in", Service.getGeomUnit(1));
            Assert.Equal("deg", Service.getGeomUnit(2));
            Assert.Equal("", Service.getGeomUnit(3));
            Assert.Equal("Getting_geometry_unit_failed\0\0", Service.getLastErrorDetails());
        }
    }
}
