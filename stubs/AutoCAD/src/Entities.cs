// Stand-in for AutoCAD's entities (a plain replacement, not AutoCAD). A solid, surface or curve
// holds a small topology of faces, edges and vertices: each has a transient index (its
// SubentityId), a persistent key that AssocPersSubentityId keeps, a colour and a material.
// Body.AcisOut writes a plain text listing of the bodies to the file it is given (no ACIS).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public enum SubentityType { Null = 0, Face = 1, Edge = 2, Vertex = 3 }

    [Serializable]
    public struct SubentityId
    {
        public SubentityId(SubentityType type, IntPtr index) { Type = type; IndexPtr = index; }
        public SubentityType Type { get; }
        public IntPtr IndexPtr { get; }
        public static SubentityId Null { get { return new SubentityId(SubentityType.Null, IntPtr.Zero); } }
    }

    [Serializable]
    internal class Subentity
    {
        public SubentityType Type;
        public long Key;
        public long Index;
        public Color Color;
        public ObjectId MaterialId;
    }

    [Serializable]
    public abstract class Entity : DBObject
    {
        private long nextKey = 1;
        internal readonly List<Subentity> Subentities = new List<Subentity>();

        public string Layer { get; set; } = "0";
        public ObjectId MaterialId { get; set; }
        public string Material { get { return MaterialId.IsNull ? "ByLayer" : ((Material)MaterialId.Object).Name; } }
        public ObjectId BlockId { get { return OwnerId; } }
        public string BlockName { get { return OwnerId.IsNull ? "" : ((BlockTableRecord)OwnerId.Object).Name; } }

        /// <summary>Adds new faces, edges and vertices, numbered after the existing ones.</summary>
        protected void AddTopology(int faces, int edges, int vertices)
        {
            Add(SubentityType.Face, faces);
            Add(SubentityType.Edge, edges);
            Add(SubentityType.Vertex, vertices);
        }

        private void Add(SubentityType type, int count)
        {
            long index = Subentities.Where(s => s.Type == type).Select(s => s.Index).DefaultIfEmpty(0).Max();
            for (int i = 0; i < count; i++)
                Subentities.Add(new Subentity { Type = type, Key = nextKey++, Index = ++index, Color = Color.FromColorIndex(ColorMethod.ByLayer, 256) });
        }

        /// <summary>
        /// A modelling change that renumbers the transient indices (last first) and keeps every
        /// sub-entity's identity.
        /// </summary>
        public void Renumber()
        {
            foreach (var group in Subentities.GroupBy(s => s.Type))
            {
                var list = group.ToList();
                for (int i = 0; i < list.Count; i++)
                    list[i].Index = list.Count - i;
            }
        }

        internal Subentity Find(SubentityId id)
        {
            var found = Subentities.FirstOrDefault(s => s.Type == id.Type && s.Index == id.IndexPtr.ToInt64());
            if (found == null)
                throw new Runtime.Exception(ErrorStatus.InvalidInput);
            return found;
        }

        public Color GetSubentityColor(SubentityId id) { return Find(id).Color; }

        public void SetSubentityColor(SubentityId id, Color color)
        {
            CheckWrite();
            Find(id).Color = color;
        }

        public ObjectId GetSubentityMaterial(SubentityId id)
        {
            var sub = Find(id);
            return sub.MaterialId.IsNull ? MaterialId : sub.MaterialId;
        }

        /// <summary>
        /// Unlike SetSubentityColor, this one skips CheckWrite, so it also works on an entity that
        /// is not open for write. AutoCAD requires write access for this call.
        /// </summary>
        public void SetSubentityMaterial(SubentityId id, ObjectId materialId) { Find(id).MaterialId = materialId; }
    }

    [Serializable]
    public class Solid3d : Entity
    {
        /// <summary>
        /// The three lengths are ignored here. Only a box's topology is added (6 faces, 12 edges, 8
        /// vertices), whereas AutoCAD builds a box of the given size.
        /// </summary>
        public void CreateBox(double xLen, double yLen, double zLen) { AddTopology(6, 12, 8); }
    }

    [Serializable]
    public abstract class Surface : Entity { }

    [Serializable]
    public class PlaneSurface : Surface
    {
        public PlaneSurface() { AddTopology(1, 4, 4); }
    }

    [Serializable]
    public class Region : Entity { }

    [Serializable]
    public class Body : Entity
    {
        /// <summary>Writes the bodies, with their faces' and edges' colours, to the file.</summary>
        public static void AcisOut(string fileName, DBObjectCollection entities)
        {
            using (var writer = new StreamWriter(fileName))
            {
                writer.WriteLine("AutoCAD stand-in body file");
                foreach (Entity entity in entities)
                {
                    writer.WriteLine("body {0} {1}", entity.GetType().Name, entity.Handle);
                    foreach (var sub in entity.Subentities.Where(s => s.Type != SubentityType.Vertex))
                        writer.WriteLine("{0} {1} color {2}", sub.Type.ToString().ToLowerInvariant(), sub.Index, sub.Color);
                }
            }
        }
    }

    [Serializable]
    public abstract class Curve : Entity { }

    [Serializable]
    public class Line : Curve
    {
        public Line(Point3d start, Point3d end) { StartPoint = start; EndPoint = end; AddTopology(0, 1, 2); }
        public Point3d StartPoint { get; }
        public Point3d EndPoint { get; }
    }

    /// <summary>
    /// These curve classes have no members here, unlike AutoCAD, where an arc or circle has a
    /// centre, radius and so on. They also get no topology, so their sub-entity lookups always
    /// throw.
    /// </summary>
    [Serializable]
    public class Arc : Curve { }
    [Serializable]
    public class Circle : Curve { }
    [Serializable]
    public class Polyline : Curve { }
    [Serializable]
    public class Spline : Curve { }
    [Serializable]
    public class Helix : Spline { }

    [Serializable]
    public class BlockReference : Entity
    {
        public BlockReference(Point3d position, ObjectId blockTableRecord)
        {
            Position = position;
            BlockTableRecord = blockTableRecord;
        }

        public Point3d Position { get; }
        public ObjectId BlockTableRecord { get; }
        /// <summary>
        /// The result is a pure translation by Position. AutoCAD's block transform also includes
        /// the reference's rotation, scale and normal.
        /// </summary>
        public Matrix3d BlockTransform { get { return Matrix3d.Displacement(new Vector3d(Position.X, Position.Y, Position.Z)); } }
    }
}
