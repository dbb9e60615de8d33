/*
 * Each test opens a fresh RevitSession on the sample model and sets the active configuration from
 * the document. It then runs one export step inside a transaction and reads back the files that
 * step writes. The tests read SAT files as text: the first four lines are skipped, and each later
 * line is one body whose space-separated fields carry an id or a name. The text file beside each
 * SAT holds FaceId and KeyPrefix lines, which tie faces to labels and to elements.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using LiveLinkForRevitUtils;
using LiveLinkForRevitUtils.AssocHandling;
using RENNETOR.LiveLink.Revit;
using RENNETOR.LiveLink.Revit.GeometryHandling;
using Xunit;

namespace Tests.Revit
{
    /// <summary>
    /// The steps of the model export request on the sample model, each as the request takes it
    /// (the request itself needs WPF under Mono: its progress presenter has a WPF-typed member).
    /// </summary>
    public class ExportTests : IDisposable
    {
        private readonly RevitSession session = new RevitSession();

        public void Dispose() => session.Dispose();

        private Document Doc => session.Document;

        /// <summary>
        /// The cast exposes the compiler type, so the tests can reach its room ids and adjacency.
        /// </summary>
        private ConfigurationSettingsElementsCompiler Compiled => (ConfigurationSettingsElementsCompiler)BidirectionalBaseHandler.ActiveConfiguration.CompiledElements;

        /// <summary>
        /// The names are sorted so that assertions do not depend on the order of the ids.
        /// </summary>
        private string[] Names(System.Collections.Generic.IEnumerable<ElementId> ids) => ids.Select(id => Doc.GetElement(id).Name).OrderBy(n => n).ToArray();

        /// <summary>
        /// Runs change inside a started transaction and commits it, because creating views and
        /// exporting alter the document. If change throws, the transaction is disposed without
        /// Commit.
        /// </summary>
        private T InTransaction<T>(Func<T> change)
        {
            using (var transaction = new Transaction(Doc, "test"))
            {
                transaction.Start();
                var result = change();
                transaction.Commit();
                return result;
            }
        }

        /// <summary>
        /// Creates the mass synchronization view from the masses view at medium detail and exports
        /// the configured masses. Callers take index 0 as the SAT file and index 1 as its label
        /// file.
        /// </summary>
        private string[] ExportMasses()
        {
            var masses = BidirectionalBaseHandler.ActiveConfiguration.CompiledElements.MassSynchronization;
            return InTransaction(() =>
            {
                var view = ViewUtils.CreateViewForMassSynchronization(Doc, ViewUtils.GetView("masses", Doc, ViewDetailLevel.Medium), masses);
                return new ExportMassesForModelling().Export(Doc, view, masses).ToArray();
            });
        }

        [Fact]
        public void TheStoredConfigurationIsCompiledForSynchronization()
        {
            BidirectionalBaseHandler.SetActiveConfiguration(Doc);
            Assert.Equal(new[] { session.Named("Office 1").UniqueId, session.Named("Office 2").UniqueId }, Compiled.SpatialElementsIds);
            var adjacency = (SpatialElementsBoundaryAdjacency)Compiled.SpatialElementsBoundaryAdjacency;
            // Among the bounding elements only North is a curtain wall. The call with false lists
            // all four.
            Assert.Equal(new[] { "North" }, Names(adjacency.GetAllAdjacents(SpatialBoundaryType.CurtainWalls)));
            Assert.Equal(new[] { "Floor", "North", "South", "West" }, Names(adjacency.GetAllAdjacents(false)));
            Assert.Equal(new[] { "Window 1", "Window 2" }, Names(Compiled.NonSimplifiedElements));
            Assert.Equal(new[] { session.Named("Mass 1").UniqueId }, Compiled.MassSynchronization.MassElements.Select(m => m.UniqueId));
        }

        [Fact]
        public void MassesAreExportedWithTheLabelsOfTheirFaces()
        {
            BidirectionalBaseHandler.SetActiveConfiguration(Doc);
            var files = ExportMasses();
            var sat = File.ReadAllLines(files[0]);
            // The file has five lines, and the fifth is the body, which carries the mass's
            // UniqueId.
            Assert.Equal(5, sat.Length);
            Assert.Contains(session.Named("Mass 1").UniqueId, sat[4]);
            var labels = File.ReadAllLines(files[1]).Where(l => l.StartsWith("FaceId: ")).ToArray();
            // The six faces get labels 1 to 6. On a first export the middle field is -1 for each
            // face.
            Assert.Equal(Enumerable.Range(1, 6).Select(i => "FaceId: " + i + ", -1, " + i), labels);
        }

        [Fact]
        public void ANewExportFindsTheOldLabelsOfTheSameFaces()
        {
            BidirectionalBaseHandler.SetActiveConfiguration(Doc);
            ExportMasses();
            // Builds the stored association XML, which records that 6 face labels have been used.
            AssocHandler.CreateXmlAssocInformation();
            var stored = AssocHandler.XMLAssocInformation;
            Assert.Equal("6", stored.Descendants("LastFaceLabelCount").Single().Value);
            AssocHandler.ElementAssocInfos.Clear();
            // The in-memory associations are cleared and the counter restarts at 6. The second
            // export then labels the faces 7 to 12, with each face's earlier label, 1 to 6, in the
            // middle field.
            AssocHandler.InititializeFaceLabelCounter(6);
            var labels = File.ReadAllLines(ExportMasses()[1]).Where(l => l.StartsWith("FaceId: ")).ToArray();
            Assert.Equal(Enumerable.Range(1, 6).Select(i => "FaceId: " + (i + 6) + ", " + i + ", " + i), labels);
        }

        [Fact]
        public void RoomsAreExportedAsTheEnergySpaces()
        {
            BidirectionalBaseHandler.SetActiveConfiguration(Doc);
            // The views are counted first, so the test can show that the energy export leaves no
            // view behind.
            int views = new FilteredElementCollector(Doc).OfClass(typeof(View)).Count();
            InTransaction(() => { ExportEnergyGeometryForModelling.Export(Doc, new SynchronizationOptions(), BidirectionalBaseHandler.ActiveConfiguration); return 0; });
            string sat = Path.Combine(SynchronizationOptions.ExportFolder, ExportEnergyGeometryForModelling.FileName + ".sat");
            var bodies = File.ReadAllLines(sat).Skip(4).ToArray();
            // There is one body per room, and its second field is the room's UniqueId, in the
            // order Office 1, Office 2.
            Assert.Equal(new[] { session.Named("Office 1").UniqueId, session.Named("Office 2").UniqueId }, bodies.Select(b => b.Split(' ')[1]));
            // There are two KeyPrefix lines, one for each room.
            Assert.Equal(2, File.ReadAllLines(Path.ChangeExtension(sat, ".txt")).Count(l => l.StartsWith("KeyPrefix: ")));
            Assert.Equal(views, new FilteredElementCollector(Doc).OfClass(typeof(View)).Count());
        }

        [Fact]
        public void ElementsAreExportedFromTheSynchronizationView()
        {
            BidirectionalBaseHandler.SetActiveConfiguration(Doc);
            var files = InTransaction(() =>
            {
                // The synchronization view is built from the sync view at medium detail, following
                // the active configuration.
                var view = ViewUtils.CreateViewForSynchronization(Doc, ViewUtils.GetView("sync", Doc, ViewDetailLevel.Medium), BidirectionalBaseHandler.ActiveConfiguration);
                return ExportElementsForModelling.ExportElementsIn3DView(Doc, view, BidirectionalBaseHandler.ActiveConfiguration);
            });
            // The windows (family instances) go to a file each, with its association file and selections.
            var symbols = files.Where(f => f.Contains("_symbols")).ToArray();
            // Two windows, each with a SAT and a text file, make four symbol files.
            Assert.Equal(4, symbols.Length);
            Assert.Contains(symbols, f => f.EndsWith(".txt") && File.ReadAllText(f).Contains("Selection: " + session.Named("Window 2").UniqueId));
            // The rooms' bounding elements go out with the view; the faces of all but the curtain
            // wall (whose panels are its faces) are labelled.
            string view = files.Single(f => f.EndsWith(".sat") && !f.Contains("_symbols"));
            // The third field of each body is the element's name.
            Assert.Equal(new[] { "Floor", "North", "South", "West" }, File.ReadAllLines(view).Skip(4).Select(b => b.Split(' ')[2]).OrderBy(n => n));
            // Substring(11) drops "KeyPrefix: ", which is 11 characters. The part before the next
            // colon is a UniqueId, which is looked up in the document.
            var mapped = File.ReadAllLines(Path.ChangeExtension(view, ".txt")).Where(l => l.StartsWith("KeyPrefix: ")).Select(l => Doc.GetElement(l.Substring(11).Split(':')[0]).Name);
            Assert.Equal(new[] { "Floor", "South", "West" }, mapped.OrderBy(n => n));
        }
    }

    /// <summary>A model without stored configurations: the default configuration, which selects nothing.</summary>
    public class DefaultConfigurationTests : IDisposable
    {
        private readonly RevitSession session = new RevitSession(false);

        public void Dispose() => session.Dispose();

        [Fact]
        public void TheDefaultConfigurationIsActiveAndEmpty()
        {
            BidirectionalBaseHandler.SetActiveConfiguration(session.Document);
            var compiled = BidirectionalBaseHandler.ActiveConfiguration.CompiledElements;
            Assert.Empty(compiled.SpatialElementsIds);
            Assert.False(compiled.ContainsElementsForSynchronization);
            Assert.False(compiled.MassSynchronization.Synchronize);
            // Exactly one configuration is marked Selected, and it carries the default id.
            Assert.Equal(Configuration.DefaultConfigurationId, AssocHandler.Configurations.Values.Single(c => c.Selected).Id);
        }
    }
}
