// Stand-in for the Revit API (no package of it is served): points, curves and geometry. A solid is
// an axis-aligned box with six faces; each face has a stable reference built from its element's
// unique id (and its symbol's, for a family instance), as the add-in's association files need.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class XYZ
    {
        public XYZ(double x, double y, double z) { X = x; Y = y; Z = z; }
        public double X { get; } public double Y { get; } public double Z { get; }
        public static XYZ BasisX { get; } = new XYZ(1, 0, 0);
        public static XYZ BasisY { get; } = new XYZ(0, 1, 0);
        public static XYZ BasisZ { get; } = new XYZ(0, 0, 1);
        public static XYZ Zero { get; } = new XYZ(0, 0, 0);
        public double GetLength() => Math.Sqrt(X * X + Y * Y + Z * Z);
        public XYZ Normalize() => this / GetLength();
        public double DistanceTo(XYZ o) => (this - o).GetLength();
        public bool IsAlmostEqualTo(XYZ other) => DistanceTo(other) < 1e-9;
        public static XYZ operator -(XYZ a, XYZ b) => new XYZ(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static XYZ operator +(XYZ a, XYZ b) => new XYZ(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static XYZ operator *(XYZ a, double f) => new XYZ(a.X * f, a.Y * f, a.Z * f);
        public static XYZ operator /(XYZ a, double f) => new XYZ(a.X / f, a.Y / f, a.Z / f);
        public override string ToString() => string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0}, {1}, {2})", X, Y, Z);
    }

    public enum Visibility { Visible, Invisible, Unknown }

    public class GeometryObject { public Visibility Visibility { get; internal set; } = Visibility.Visible; }

    public class Curve : GeometryObject
    {
        /// <summary>
        /// Here any index other than 0 gives the end point, and an unbound line gives its
        /// direction. Revit throws for an index other than 0 or 1, and for end points of an unbound
        /// line.
        /// </summary>
        public XYZ GetEndPoint(int index) => index == 0 ? Start : End;
        internal XYZ Start { get; set; }
        internal XYZ End { get; set; }
    }

    public class Line : Curve
    {
        public XYZ Direction => Bound ? (End - Start).Normalize() : End;
        private bool Bound { get; set; }
        public static Line CreateBound(XYZ a, XYZ b)
        {
            // The limit here is a distance of 1e-9. Revit rejects any line shorter than its
            // short-curve tolerance, which is far larger.
            if (a.IsAlmostEqualTo(b)) throw new Autodesk.Revit.Exceptions.ArgumentException("The points are too close.");
            return new Line { Start = a, End = b, Bound = true };
        }
        public static Line CreateUnbound(XYZ origin, XYZ direction) => new Line { Start = origin, End = direction };
    }

    public class CurveLoop : IEnumerable<Curve>
    {
        private readonly List<Curve> curves = new List<Curve>();
        public void Append(Curve curve) => curves.Add(curve);
        public IEnumerator<Curve> GetEnumerator() => curves.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class Plane
    {
        private Plane(XYZ normal, XYZ origin) { Normal = normal; Origin = origin; }
        public XYZ Normal { get; }
        public XYZ Origin { get; }
        public static Plane CreateByNormalAndOrigin(XYZ normal, XYZ origin) => new Plane(normal, origin);
    }

    public static class GeometryCreationUtilities
    {
        /// <summary>The box that the loops' points span, extruded along the direction by the distance.</summary>
        public static Solid CreateExtrusionGeometry(IList<CurveLoop> profileLoops, XYZ direction, double distance)
        {
            // Only curve end points count, so an arc that bulges past its ends is cut off the box.
            var points = profileLoops.SelectMany(l => l).SelectMany(c => new[] { c.GetEndPoint(0), c.GetEndPoint(1) }).ToList();
            points.AddRange(points.Select(p => p + direction.Normalize() * distance).ToList());
            return Solid.Box(new BoundingBoxXYZ(new XYZ(points.Min(p => p.X), points.Min(p => p.Y), points.Min(p => p.Z)), new XYZ(points.Max(p => p.X), points.Max(p => p.Y), points.Max(p => p.Z))), null, null);
        }
    }

    public class Reference
    {
        private readonly string representation;
        internal Reference(string representation) { this.representation = representation; }
        public string ConvertToStableRepresentation(Document document) => representation;
    }

    public class Face : GeometryObject
    {
        internal Face(Reference reference, ElementId material) { Reference = reference; MaterialElementId = material; }
        public Reference Reference { get; }
        public ElementId MaterialElementId { get; }
    }

    public class Edge : GeometryObject { internal Edge(Reference reference) { Reference = reference; } public Reference Reference { get; } }

    public class FaceArray : IEnumerable<Face>
    {
        private readonly List<Face> faces;
        internal FaceArray(List<Face> faces) { this.faces = faces; }
        public int Size => faces.Count;
        public bool IsEmpty => faces.Count == 0;
        public Face get_Item(int index) => faces[index];
        public IEnumerator<Face> GetEnumerator() => faces.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class EdgeArray : IEnumerable<Edge>
    {
        private readonly List<Edge> edges;
        internal EdgeArray(List<Edge> edges) { this.edges = edges; }
        public int Size => edges.Count;
        public IEnumerator<Edge> GetEnumerator() => edges.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class Solid : GeometryObject
    {
        private Solid(BoundingBoxXYZ bounds, double volume, List<Face> faces, List<Edge> edges) { Bounds = bounds; Volume = volume; Faces = new FaceArray(faces); Edges = new EdgeArray(edges); }
        public FaceArray Faces { get; }
        public EdgeArray Edges { get; }
        public double Volume { get; }
        public BoundingBoxXYZ Bounds { get; }
        public BoundingBoxXYZ GetBoundingBox() => Bounds;

        /// <summary>
        /// A box solid. Faces of an element's solid have references "uid:n:SURFACE", of a family
        /// instance "uid:0:INSTANCE:symbolUid:n:SURFACE"; a free solid has none.
        /// </summary>
        internal static Solid Box(BoundingBoxXYZ box, Element element, Element symbol)
        {
            var size = box.Max - box.Min;
            var material = element != null && element.MaterialIds.Count > 0 ? element.MaterialIds[0] : ElementId.InvalidElementId;
            Func<int, string, Reference> reference = (n, kind) => element == null ? null
                : new Reference(symbol == null ? string.Format("{0}:{1}:{2}", element.UniqueId, n, kind) : string.Format("{0}:0:INSTANCE:{1}:{2}:{3}", element.UniqueId, symbol.UniqueId, n, kind));
            var faces = Enumerable.Range(1, 6).Select(n => new Face(reference(n, "SURFACE"), material)).ToList();
            var edges = Enumerable.Range(7, 12).Select(n => new Edge(reference(n, "LINEAR"))).ToList();
            return new Solid(box, Math.Abs(size.X * size.Y * size.Z), faces, edges);
        }

        internal static Solid Union(Solid a, Solid b)
        {
            var box = new BoundingBoxXYZ(new XYZ(Math.Min(a.Bounds.Min.X, b.Bounds.Min.X), Math.Min(a.Bounds.Min.Y, b.Bounds.Min.Y), Math.Min(a.Bounds.Min.Z, b.Bounds.Min.Z)),
                new XYZ(Math.Max(a.Bounds.Max.X, b.Bounds.Max.X), Math.Max(a.Bounds.Max.Y, b.Bounds.Max.Y), Math.Max(a.Bounds.Max.Z, b.Bounds.Max.Z)));
            return new Solid(box, a.Volume + b.Volume, a.Faces.Concat(b.Faces).ToList(), a.Edges.Concat(b.Edges).ToList());
        }
    }

    public class GeometryElement : GeometryObject, IEnumerable<GeometryObject>
    {
        private readonly List<GeometryObject> objects;
        internal GeometryElement(IEnumerable<GeometryObject> objects) { this.objects = objects.ToList(); }
        public bool IsElementGeometry => true;
        public IEnumerator<GeometryObject> GetEnumerator() => objects.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class GeometryInstance : GeometryObject
    {
        internal GeometryInstance(Element symbol, GeometryElement geometry) { Symbol = symbol; SymbolGeometry = geometry; }
        public GeometryElement SymbolGeometry { get; }
        public Element Symbol { get; }
        /// <summary>
        /// Returns the symbol geometry unchanged. Revit transforms instance geometry to the
        /// instance's placement.
        /// </summary>
        public GeometryElement GetInstanceGeometry() => SymbolGeometry;
        public GeometryElement GetSymbolGeometry() => SymbolGeometry;
    }

    public enum BooleanOperationsType { Union, Difference, Intersect }

    public static class BooleanOperationsUtils
    {
        /// <summary>Only the union is made: the box around both, with the faces of both.</summary>
        public static Solid ExecuteBooleanOperation(Solid a, Solid b, BooleanOperationsType type)
        {
            if (type != BooleanOperationsType.Union) throw new Autodesk.Revit.Exceptions.InvalidOperationException("The stand-in only unites solids.");
            return Solid.Union(a, b);
        }

        public static void ExecuteBooleanOperationModifyingOriginalSolid(Solid a, Solid b, BooleanOperationsType type) =>
            throw new Autodesk.Revit.Exceptions.InvalidOperationException("The stand-in cannot change a solid in place.");
    }

    /// <summary>
    /// None of these options change the geometry this stub returns, and face references are always
    /// built. In Revit the view and detail level shape the geometry, and references exist only when
    /// ComputeReferences is set.
    /// </summary>
    public class Options
    {
        public bool ComputeReferences { get; set; }
        public View View { get; set; }
        public ViewDetailLevel DetailLevel { get; set; }
        public bool IncludeNonVisibleObjects { get; set; }
    }
}
