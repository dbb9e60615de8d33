/*
 * Drives the Inventor add-in's request service directly, covering body and id export, parameter
 * info and equations, document selection, open/save/close and the object type filter. A failing
 * call returns an empty result or 0 and leaves a message for getLastError, so each test reads it
 * right after that call. Results with several fields come back either as flat arrays or as one
 * string whose fields are ended by null characters.
 */
using System.IO;
using System.Linq;
using Inventor;
using Rennetor.CadInterface;
using Xunit;

namespace Tests.Inventor
{
    public class RequestTests : InventorSession
    {
        [Fact]
        public void ExportWritesEachBodyWithItsIdsAndMaterial()
        {
            Open("Bracket.ipt");

            // The argument 1 asks for all bodies. The result is the exported bodies' instance ids,
            // and a Bracket_1.sat file is written beside the ids file.
            var ids = Service.exportModel3(File("ids.txt"), 1);

            Assert.Equal(new[] { "AAA1", "AAA2" }, ids);
            string text = System.IO.File.ReadAllText(File("ids.txt"));
            Assert.Contains("InstanceID: AAA2", text);
            Assert.Contains("FaceId: 27", text);
            Assert.Contains("SelectionName: Steel.surface", text);
            Assert.Contains("BodySel: BodyMinVertex$19", text);
            Assert.True(System.IO.File.Exists(File("Bracket_1.sat")));
        }

        [Fact]
        public void HiddenBodiesAreExportedOnlyWhenAllAreAskedFor()
        {
            Open("Bracket.ipt");
            Run("hide:B2");

            // With 0, the hidden body B2 is left out, so one id remains; exportModel2 still lists
            // both bodies.
            Assert.Single(Service.exportModel3(File("ids.txt"), 0));
            Assert.Equal(2, Service.exportModel2(File("assoc.txt")).Count);
        }

        [Fact]
        public void ExportWithoutDocumentOrThatFailsReportsIt()
        {
            // No document is open yet, so nothing is exported and the no-document error is set.
            Assert.Empty(Service.exportModel3(File("ids.txt"), 1));
            Assert.Equal("No_document_open_in_Inventor", Service.getLastError());

            // The bodies would go into a folder that cannot be made.
            Open("Bracket.ipt");
            // A plain file named taken occupies the folder the export path needs. The failure
            // therefore happens inside the export and is reported as an internal error.
            System.IO.File.WriteAllText(File("taken"), "");
            Assert.Empty(Service.exportModel3(Path.Combine(File("taken"), "ids.txt"), 1));
            Assert.Equal("Internal_error", Service.getLastError());
        }

        [Fact]
        public void ParameterInfoAndEquationsGoThroughTheChosenList()
        {
            Open("Bracket.ipt");
            string warning = "";
            // Nothing has been chosen in the dialog yet, so null names give an empty result and
            // the warning comes back through the ref argument.
            Assert.Empty(Service.getParameterInfo(null, ref warning));
            Assert.Equal("No_parameters_have_been_selected", warning);

            Run("parameters:d0,holes");
            // The first argument is the number of name/value pairs; a return of 1 means they were
            // applied.
            Assert.Equal(1, Service.setEquations(2, new[] { "d0", "holes" }, new[] { "12 mm", "6" }));

            Assert.Equal(new[] { "d0", "mm", "12", "holes", "", "6" }, Service.getParameterInfo(null, ref warning));
            // Named requests are filtered by the chosen list: d1 exists but was not chosen, so
            // only d0 comes back.
            Assert.Equal(new[] { "d0", "mm", "12" }, Service.getParameterInfo(new[] { "d0", "d1" }, ref warning));
        }

        [Fact]
        public void EquationsFailWhenNoNameIsKnownAndWarnWhenOneIs()
        {
            Open("Bracket.ipt");

            // With no known name the call returns 0 and sets an error. With one known name among
            // unknown ones it returns 1 and applies the known one, as the expression check shows.
            Assert.Equal(0, Service.setEquations(1, new[] { "nope" }, new[] { "1" }));
            Assert.Equal("Updating_parameters_failed", Service.getLastError());
            Assert.Equal(1, Service.setEquations(2, new[] { "nope", "d1" }, new[] { "1", "30 deg" }));
            Assert.Equal("30 deg", ((PartDocument)App.ActiveDocument).ComponentDefinition.Parameters["d1"].Expression);
        }

        [Fact]
        public void ComponentParametersOfAnAssemblyHaveLongNames()
        {
            Open("Frame.iam");

            // Inside an assembly, a component's parameter is addressed as name.file, here
            // d0.Bracket.ipt.
            Assert.Equal(1, Service.setEquations(2, new[] { "d0.Bracket.ipt", "length" }, new[] { "20 mm", "250 mm" }));

            Run("parameters:d0.Bracket.ipt,length");
            string warning = "";
            // The assembly's own length comes first, not in the order the names were chosen in the
            // dialog.
            Assert.Equal(new[] { "length", "mm", "250", "d0.Bracket.ipt", "mm", "20" }, Service.getParameterInfo(null, ref warning));
        }

        [Fact]
        public void ActiveDocumentCarriesTableRowAndRepresentations()
        {
            Open("Frame.iam");
            // The fields are the path, the table row and three representations, followed by a
            // final empty field. For a part only the first representation is real; the other two
            // fields are a single space.
            Assert.Equal(File("Frame.iam") + "\0Frame-A\0Default\0Master\0Master\0\0", Service.getActiveDocument(0));

            Open("Bracket.ipt");
            Assert.Equal(File("Bracket.ipt") + "\0Bracket-01\0Master\0 \0 \0\0", Service.getActiveDocument(0));
        }

        [Fact]
        public void SelectDocumentSwitchesRowAndRepresentation()
        {
            Open("Bracket.ipt");

            // The count is followed by document name, table row and representation. The name
            // matches without regard to case and without its extension.
            Assert.Equal(1, Service.selectDocument(3, new[] { "bracket", "Bracket-02", "Cut" }));
            Assert.Equal(File("Bracket.ipt") + "\0Bracket-02\0Cut\0 \0 \0\0", Service.getActiveDocument(0));

            Assert.Equal(0, Service.selectDocument(3, new[] { "Bracket", "Bracket-09", " " }));
            Assert.Equal("The_specified_table_record_cannot_be_found_in_the_Inventor_document", Service.getLastError());
            Assert.Equal(0, Service.selectDocument(3, new[] { "Bracket", "Bracket-01", "Nowhere" }));
            Assert.Equal("One_or_more_of_the_specified_representations_could_not_be_found_in_the_Inventor_document", Service.getLastError());
            // Frame is not open in this test, so selection fails with the not-open error.
            Assert.Equal(0, Service.selectDocument(2, new[] { "Frame", " " }));
            Assert.Equal("The_specified_document_is_not_open_in_Inventor", Service.getLastError());
        }

        [Fact]
        public void SelectDocumentSwitchesAnAssemblysRowAndPosition()
        {
            Open("Frame.iam");

            // For an assembly the five entries are name, row and three representations. A single
            // space leaves a representation as it was, so only the middle one changes, to Open.
            Assert.Equal(1, Service.selectDocument(5, new[] { "Frame.iam", "Frame-B", " ", "Open", " " }));

            Assert.Equal(File("Frame.iam") + "\0Frame-B\0Default\0Open\0Master\0\0", Service.getActiveDocument(0));
        }

        [Fact]
        public void OpenSaveCloseAndQuit()
        {
            Assert.Equal(1, Service.openModel(File("Bracket.ipt")));
            Assert.Equal("mm", Service.getGeomUnit(1));
            Assert.Equal("deg", Service.getGeomUnit(2));
            Assert.Equal(File("Bracket.ipt"), Service.queryFeatureType("fileName"));
            Assert.Equal("12", Service.queryFeatureType("objectType"));

            Assert.Equal(1, Service.saveModel(File("Copy.ipt")));
            Assert.True(System.IO.File.Exists(File("Copy.ipt")));
            Assert.Equal(1, Service.close());
            Assert.Null(App.ActiveDocument);
            Assert.Equal(0, Service.close());
            // Closing with nothing open fails, and the details string ends with two null
            // characters after the message.
            Assert.Equal("Close_failed\0\0", Service.getLastErrorDetails());
            Assert.Equal(0, Service.openModel(File("Missing.ipt")));

            Service.quit();
            Assert.True(App.HasQuit);
        }

        [Fact]
        public void TestModelsAreNamedByDisplayName()
        {
            // A leading question mark opens the model in test mode, in which getActiveDocument
            // reports the display name instead of the full path.
            Assert.Equal(1, Service.openModel("?" + File("Bracket.ipt")));

            Assert.StartsWith("Bracket.ipt\0", Service.getActiveDocument(0));
            // Test mode is the service's own (static) state until a close ends it.
            Assert.Equal(1, Service.close());
        }

        [Fact]
        public void ObjectTypeFilterFlags()
        {
            var handler = (BidirectionalHandler)Service;

            // 10 is 2 + 8, and the assertions expect only the curves and solids flags to be set.
            Service.setObjectTypeFilter(10);

            Assert.False(handler.m_ObjectTypeFilterPoints);
            Assert.True(handler.m_ObjectTypeFilterCurves);
            Assert.False(handler.m_ObjectTypeFilterSurfaces);
            Assert.True(handler.m_ObjectTypeFilterSolids);
        }
    }
}
