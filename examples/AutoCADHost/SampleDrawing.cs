/*
 * Builds the sample drawing in a new in-memory database and writes it to sample.dwg under the
 * given folder, returning that path. Everything is made inside one transaction in dependency
 * order: the materials first, then the layers that refer to them, the Bracket block definition,
 * the model space entities that use all of these, and last the associative variable. The
 * transaction is committed before SaveAs, so the file holds the finished drawing.
 */
using System.IO;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace AutoCADHost
{
    /// <summary>
    /// The drawing the host opens: in model space a box on layer Parts (material Steel by layer,
    /// one face Copper), a plane surface (Glass), a line, a box on a layer that is off, and a
    /// reference of block Bracket (material Aluminium) holding a box; unit millimetres; one
    /// variable, width = 25.
    /// </summary>
    public static class SampleDrawing
    {
        public static string Create(string folder)
        {
            var db = new Database(true, true);
            db.Insunits = UnitsValue.Millimeters;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var materials = (DBDictionary)tr.GetObject(db.MaterialDictionaryId, OpenMode.ForWrite);
                ObjectId steel = materials.SetAt("Steel", new Material { Name = "Steel" });
                ObjectId copper = materials.SetAt("Copper", new Material { Name = "Copper" });
                ObjectId glass = materials.SetAt("Glass", new Material { Name = "Glass" });
                ObjectId aluminium = materials.SetAt("Aluminium", new Material { Name = "Aluminium" });
                // ByBlock is one of the database's own materials; given to the box inside Bracket,
                // it lets that box take the material of each reference, here Aluminium.
                ObjectId byBlock = materials.GetAt("ByBlock");

                var layers = (LayerTable)tr.GetObject(db.LayerTableId, OpenMode.ForWrite);
                layers.Add(new LayerTableRecord { Name = "Parts", MaterialId = steel });
                layers.Add(new LayerTableRecord { Name = "Off", IsOff = true, MaterialId = steel });

                var blocks = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForWrite);
                var bracket = new BlockTableRecord { Name = "Bracket" };
                ObjectId bracketId = blocks.Add(bracket);
                var inner = new Solid3d { MaterialId = byBlock };
                // The record joins the block table before its box is appended, since AppendEntity
                // adds the entity to the record's database.
                inner.CreateBox(10, 10, 10);
                bracket.AppendEntity(inner);

                var modelSpace = (BlockTableRecord)tr.GetObject(blocks[BlockTableRecord.ModelSpace], OpenMode.ForWrite);
                var box = new Solid3d { Layer = "Parts" };
                box.CreateBox(50, 20, 10);
                modelSpace.AppendEntity(box);
                // Face 1 of the box gets Copper once the box is in model space; its other faces
                // keep Steel from layer Parts.
                box.SetSubentityMaterial(new SubentityId(SubentityType.Face, new System.IntPtr(1)), copper);
                modelSpace.AppendEntity(new PlaneSurface { MaterialId = glass });
                modelSpace.AppendEntity(new Line(new Point3d(0, 0, 0), new Point3d(0, 100, 0)));
                var hidden = new Solid3d { Layer = "Off" };
                hidden.CreateBox(5, 5, 5);
                modelSpace.AppendEntity(hidden);
                modelSpace.AppendEntity(new BlockReference(new Point3d(100, 0, 0), bracketId) { MaterialId = aluminium });

                // Finds or creates the network under ACAD_ASSOCNETWORK in the extension dictionary
                // of the current space, which in a new drawing is model space.
                ObjectId networkId = AssocNetwork.GetInstanceFromObject(db.CurrentSpaceId, true, true, "ACAD_ASSOCNETWORK");
                var network = (AssocNetwork)tr.GetObject(networkId, OpenMode.ForWrite);
                // AddDBObject gives the variable its id before the network records it as an
                // action.
                network.AddAction(db.AddDBObject(new AssocVariable { Name = "width", Value = 25 }), true);
                tr.Commit();
            }
            string path = Path.Combine(folder, "sample.dwg");
            db.SaveAs(path, DwgVersion.Current);
            return path;
        }
    }
}
