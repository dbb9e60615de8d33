/*
 * Runs exports through the 5.3 bridge on the sample drawing and checks their results in three
 * ways: the files each export returns and what they contain, the bridge's LastError and
 * LastErrorDetails, and the persistent-id cache that GeometryExtractor keeps in a private static
 * field, which is read by reflection. Each test gets a fresh session from AutoCADSession. A
 * geometry export (exportModel2 with filter 12) puts an UNDO on the exported document's command
 * line after it returns, so tests that run one end by draining it with WaitForCommandLine.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Globalization;
using System.Reflection;
using System.Threading;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Rennetor.LiveLink.AutoCAD.Dwg;
using Xunit;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace Tests.AutoCAD
{
    public class ExportTests : AutoCADSession
    {
        [Fact]
        public void GeometryExportWritesASatAndATxtPerVisibleBodyAndQueuesTheUndo()
        {
            Document document = ActiveDocument;
            // A new, empty drawing saved to disk gives openModel a second file to switch to
            // straight after the export.
            string other = Path.Combine(Folder, "other.dwg");
            new Database(true, true).SaveAs(other, DwgVersion.Current);
            // This replaces the session's filter of 15, and the file counts below hold only for
            // filter 12.
            Bridge.setObjectTypeFilter(12);
            List<string> files = Bridge.exportModel2(SimulationPath("assoc.txt"));
            // A drawing opened right after the export is not undone.
            Bridge.openModel(other);

            // The box, the surface and the box inside the block; the box on the layer that is off
            // is left out.
            Assert.Equal(3, files.Count(f => f.EndsWith(".sat")));
            Assert.Equal(3, files.Count(f => f.EndsWith(".txt")));
            Assert.All(files, f => Assert.True(File.Exists(f), f));
            // The UNDO lands on the document that was exported, and only once, even though another
            // drawing became active straight after.
            Assert.Equal(new[] { "UNDO\n1\n" }, WaitForCommandLine(document));
            // The drawing opened after the export is now active and has nothing queued, so the
            // undo did not follow the switch.
            Assert.Empty(ActiveDocument.CommandLine);

            // Each file name ends in an index, and the tests pick each body's files by it: _0 is
            // the box, _1 the surface and _4 the box inside the block.
            string box = File.ReadAllText(files.First(f => f.EndsWith("_0.txt")));
            Assert.Contains("LengthUnit: Millimeters", box);
            Assert.Contains("ColorAttribName: truecolor", box);
            // Face 300 would be colour (0,1,44); face 2 is (0,0,2), so its true colour is the base + 2.
            Assert.Contains("FaceId: 2, 2, -1040187390", box);
            Assert.Contains("SelectionId: Copper ACAD surface", box);
            // The newline is part of the match, so a longer number such as "FaceSel: 12" cannot
            // pass for face 1.
            Assert.Contains("FaceSel: 1" + Environment.NewLine, box);
            Assert.Contains("SelectionId: Steel ACAD ", box);
            Assert.Contains("BodySel: BodyMinEdge$1", box);
            // The face's colour in the body file is the one its id line gives.
            Assert.Contains("face 2 color 0,0,2", File.ReadAllText(files.First(f => f.EndsWith("_0.sat"))));

            string surface = File.ReadAllText(files.First(f => f.EndsWith("_1.txt")));
            Assert.Contains("ColorAttribName: color", surface);
            Assert.Contains("FaceId: 1, 1, 2", surface);
            Assert.Contains("SelectionName: Glass.surface", surface);

            // The block's contents are placed by the reference and named after it, with the
            // reference's material.
            string inner = File.ReadAllText(files.First(f => f.EndsWith("_4.txt")));
            // The 16 values are read row by row, so the first row 1,0,0,100 is an identity
            // rotation with a translation of 100 along X.
            Assert.Contains("Transform: 1,0,0,100,0,1,0,0,0,0,1,0,0,0,0,1", inner);
            Assert.Matches("InstanceID: [0-9A-F]+_[0-9A-F]+", inner);
            Assert.Contains("SelectionName: Aluminium", inner);
        }

        [Fact]
        public void SelectionExportWritesADrawingCopyAndOneSelectionPerMaterial()
        {
            // Unlike exportModel2, this returns a copy of the drawing first and the selections
            // file second.
            List<string> files = Bridge.exportModel3(SimulationPath("ids.txt"), 1);

            Assert.Equal(2, files.Count);
            Assert.EndsWith(".dwg", files[0]);
            string[] selections = File.ReadAllLines(files[1]);
            Assert.Equal("Version: 2", selections[0]);
            var box = ModelSpaceEntity<Solid3d>(s => s.Layer == "Parts");
            Assert.Contains("SelectionId: Steel ACAD", selections);
            // The body is named by its handle value, so the box looked up by its layer tells us
            // which value to expect.
            Assert.Contains("BodySel: BodyName$" + box.Handle.Value, selections);
            Assert.Contains("SelectionName: Glass.surface", selections);
            Assert.Contains("SelectionName: Aluminium", selections);

            // The copy is a drawing AutoCAD opens, with the same entities.
            Document copy = Application.DocumentManager.Open(files[0], false);
            // ModelSpaceEntity reads the active document, so this relies on Open making the copy
            // active. An equal handle shows that the copy keeps the original's handles.
            Assert.Equal(box.Handle.Value, ModelSpaceEntity<Solid3d>(s => s.Layer == "Parts").Handle.Value);
            copy.CloseAndDiscard();
        }

        [Fact]
        public void TheTransformIsWrittenInTheInvariantCulture()
        {
            Database db = ActiveDocument.Database;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var blocks = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead);
                var space = (BlockTableRecord)tr.GetObject(db.CurrentSpaceId, OpenMode.ForWrite);
                // A second Bracket reference at X 12.5 puts a fraction into its transform. Under
                // de-DE it would come out as "12,5", which would also be mistaken for the list's
                // separator.
                space.AppendEntity(new BlockReference(new Point3d(12.5, 0, 0), blocks["Bracket"]));
                tr.Commit();
            }
            Bridge.setObjectTypeFilter(12);
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // The finally block restores the culture, so later code on this thread does not run in
            // German formatting.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            List<string> files;
            try
            {
                files = Bridge.exportModel2(SimulationPath("assoc.txt"));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
            Assert.Contains(files.Where(f => f.EndsWith(".txt")).Select(File.ReadAllText), t => t.Contains("Transform: 1,0,0,12.5,0,1,0,0,0,0,1,0,0,0,0,1"));
            // The UNDO that the export queued is drained here.
            WaitForCommandLine(ActiveDocument);
        }

        [Fact]
        public void AFilerReadsBackTheBytesWrittenIntoIt()
        {
            // A Filer returns bytes first in, first out and across writes: reading 3 bytes and
            // then 2 gives back 1,2,3 and then 4,5.
            var filer = new Filer();
            filer.WriteBytes(new byte[] { 1, 2, 3 });
            filer.WriteBytes(new byte[] { 4, 5 });
            byte[] first = new byte[3], second = new byte[2];
            filer.ReadBytes(first);
            filer.ReadBytes(second);
            Assert.Equal(new byte[] { 1, 2, 3, 4, 5 }, first.Concat(second));
        }

        /// <summary>
        /// The cache is keyed by the drawing's file name, then by entity handle, then maps each
        /// Filer to an index. If the entity was never exported, the lookup throws.
        /// </summary>
        private static Dictionary<Filer, IntPtr> PersistentIds(Entity entity)
        {
            var cache = (Dictionary<string, Dictionary<long, Dictionary<Filer, IntPtr>>>)typeof(GeometryExtractor)
                .GetField("faceEdgeVertexDwgFilerList", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            return cache[entity.Database.Filename][entity.Handle.Value];
        }

        [Fact]
        public void ASecondExportKeepsThePersistentIdsOfTheFirstAndFollowsTheirNewIndices()
        {
            var box = ModelSpaceEntity<Solid3d>(s => s.Layer == "Parts");
            Bridge.setAssocFlags(4);
            Bridge.exportModel2(SimulationPath("assoc.txt"));
            // This is a copy, because PersistentIds returns the live inner dictionary, which the
            // second export changes in place.
            var first = new Dictionary<Filer, IntPtr>(PersistentIds(box));
            Assert.Equal(new long[] { 1, 2, 3, 4, 5, 6 }, first.Values.Select(p => p.ToInt64()).OrderBy(i => i));

            // A modelling change renumbers the faces (6 .. 1); each stored id still finds its face.
            box.Renumber();
            Bridge.exportModel2(SimulationPath("assoc.txt"));

            var second = PersistentIds(box);
            // Sorting by hash code only gives both key lists one order, so that they compare as
            // sets.
            Assert.Equal(first.Keys.OrderBy(f => f.GetHashCode()), second.Keys.OrderBy(f => f.GetHashCode()));
            // The indices ran 1..6 and now run 6..1, so a Filer that held 1 must now hold 7 − 1 =
            // 6, and one that held 4 must hold 3.
            Assert.All(first, kv => Assert.Equal(7 - kv.Value.ToInt64(), second[kv.Key].ToInt64()));
        }

        [Fact]
        public void AssocFlagsChooseTheKindsOfSubentitiesThatGetPersistentIds()
        {
            var box = ModelSpaceEntity<Solid3d>(s => s.Layer == "Parts");
            // Even with flags 0 the box gets an entry, since PersistentIds would throw without
            // one; the entry is simply empty.
            Bridge.setAssocFlags(0);
            Bridge.exportModel2(SimulationPath("assoc.txt"));
            Assert.Empty(PersistentIds(box));
            Bridge.setAssocFlags(3);
            Bridge.exportModel2(SimulationPath("assoc.txt"));
            // Flags 3 give the box 20 ids.
            Assert.Equal(12 + 8, PersistentIds(box).Count);
        }

        [Fact]
        public void ASelectedDocumentHoldsTheObjectTypeFilterUntilTheNextExport()
        {
            // Selecting by the name "sample" returns 1, and the next export then includes a
            // drawing copy as its first file.
            Assert.Equal(1, Bridge.selectDocument(1, new[] { "sample" }));
            Bridge.setObjectTypeFilter(12);
            Assert.EndsWith(".dwg", Bridge.exportModel2(SimulationPath("a.txt"))[0]);

            // The same filter is set again, but the selection has been used up, so this export
            // returns no .dwg file.
            Bridge.setObjectTypeFilter(12);
            Document document = ActiveDocument;
            Assert.All(Bridge.exportModel2(SimulationPath("b.txt")), f => Assert.DoesNotMatch("dwg$", f));
            WaitForCommandLine(document);
        }

        [Fact]
        public void AnEmptyDrawingReportsNoGeometry()
        {
            string empty = Path.Combine(Folder, "empty.dwg");
            new Database(true, true).SaveAs(empty, DwgVersion.Current);
            // openModel returns 1 on success, and the empty drawing becomes the one exported.
            Assert.Equal(1, Bridge.openModel(empty));

            Assert.Empty(Bridge.exportModel2(SimulationPath("assoc.txt")));
            // Errors are reported as tokens joined by underscores, not as free text.
            Assert.Equal("The_AutoCAD_document_contains_no_geometry", Bridge.LastError);
        }

        [Fact]
        public void AFailedExportReportsTheErrorAndItsDetails()
        {
            // The selections file would go into a folder that cannot be made.
            File.WriteAllText(Path.Combine(Folder, "taken"), "");
            Assert.Empty(Bridge.exportModel2(SimulationPath("taken") + "\\assoc.txt"));
            Assert.Equal("Export_failed", Bridge.LastError);
            Assert.NotEmpty(Bridge.LastErrorDetails);

            // The next export that succeeds clears both.
            Assert.NotEmpty(Bridge.exportModel2(SimulationPath("assoc.txt")));
            Assert.Equal("", Bridge.LastError);
            Assert.Equal("", Bridge.LastErrorDetails);
        }
    }
}
