// Stand-in for the Inventor API: part geometry (bodies, faces, edges, vertices, features) with
// transient and reference keys. Topology only: no shapes are computed.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Inventor
{
    /// <summary>An entity that the reference key manager can name and find again.</summary>
    internal interface IKeyed
    {
        /// <summary>
        /// Bodies, faces, edges, vertices and features are plain objects linked by lists that the
        /// part definition fills. Each proxy wraps a native entity together with the occurrence
        /// that holds it, passes reads to the native one, and wraps what it returns through
        /// ContainingOccurrence.Proxy. Every keyed entity builds its reference key from the chain
        /// of Key strings below.
        /// </summary>
        string Key { get; }
    }

    internal static class Keys
    {
        internal static void Write(IKeyed entity, ref byte[] key)
        {
            // Inventor's reference keys are opaque bytes that only its reference key manager can
            // read, and they depend on the key context. Here the key is the UTF-8 text of the
            // entity's Key and keyContext is ignored, so face 3 of body 0 gives the bytes of
            // "B0F3".
            key = Encoding.UTF8.GetBytes(entity.Key);
        }
    }

    [Serializable]
    public class SurfaceBody : IKeyed
    {
        internal readonly List<Face> FaceList = new List<Face>();
        internal readonly List<Edge> EdgeList = new List<Edge>();
        internal readonly List<Vertex> VertexList = new List<Vertex>();
        internal PartComponentDefinition Definition;
        internal int Index;

        protected SurfaceBody() { }

        internal SurfaceBody(PartComponentDefinition definition, int index, string name, bool solid)
        {
            Definition = definition;
            Index = index;
            Name = name;
            IsSolid = solid;
            Visible = true;
        }

        public virtual ObjectTypeEnum Type { get { return ObjectTypeEnum.kSurfaceBodyObject; } }
        public virtual string Name { get; set; }
        public virtual bool IsSolid { get; private set; }
        public virtual bool Visible { get; set; }
        public virtual object Parent { get { return Definition; } }
        public virtual ComponentDefinition ComponentDefinition { get { return Definition; } }
        public virtual Faces Faces { get { return new Faces(FaceList); } }
        public virtual Edges Edges { get { return new Edges(EdgeList); } }
        public virtual Vertices Vertices { get { return new Vertices(VertexList); } }
        public virtual int TransientKey { get { return Index; } }

        public virtual PartFeatures AffectedByFeatures
        {
            get { return new PartFeatures(Definition.FeatureList.Where(f => f.FaceList.Any(face => face.Body == this))); }
        }

        /// <summary>Writes what the body holds to a file (the host would write its B-rep).</summary>
        public virtual DataIO DataIO { get { return new DataIO(this); } }

        public void GetReferenceKey(ref byte[] key, int keyContext) { Keys.Write(this, ref key); }

        internal virtual string Key { get { return "B" + Index; } }
        string IKeyed.Key { get { return Key; } }
    }

    [Serializable]
    public class SurfaceBodyProxy : SurfaceBody
    {
        internal SurfaceBodyProxy(ComponentOccurrence occurrence, SurfaceBody native)
        {
            ContainingOccurrence = occurrence;
            NativeObject = native;
        }

        public ComponentOccurrence ContainingOccurrence { get; private set; }
        public SurfaceBody NativeObject { get; private set; }
        public override ObjectTypeEnum Type { get { return ObjectTypeEnum.kSurfaceBodyProxyObject; } }
        public override string Name { get { return NativeObject.Name; } set { NativeObject.Name = value; } }
        public override bool IsSolid { get { return NativeObject.IsSolid; } }
        public override bool Visible { get { return NativeObject.Visible; } set { NativeObject.Visible = value; } }
        public override object Parent { get { return ContainingOccurrence; } }
        public override ComponentDefinition ComponentDefinition { get { return NativeObject.ComponentDefinition; } }
        public override Faces Faces { get { return new Faces(NativeObject.FaceList.Select(f => (Face)ContainingOccurrence.Proxy(f))); } }
        public override Edges Edges { get { return new Edges(NativeObject.EdgeList.Select(e => (Edge)ContainingOccurrence.Proxy(e))); } }
        public override Vertices Vertices { get { return new Vertices(NativeObject.VertexList.Select(v => (Vertex)ContainingOccurrence.Proxy(v))); } }
        public override int TransientKey { get { return NativeObject.TransientKey; } }
        public override PartFeatures AffectedByFeatures { get { return NativeObject.AffectedByFeatures; } }
        public override DataIO DataIO { get { return new DataIO(this); } }
        /// <summary>
        /// A proxy key puts the occurrence path in front of the native key, so the same native face
        /// reached through two occurrences gives two keys of the form "path|B0F3" with different
        /// paths.
        /// </summary>
        internal override string Key { get { return ContainingOccurrence.Path + "|" + NativeObject.Key; } }
    }

    /// <summary>Writes a body's topology as text, where the host writes its geometry formats.</summary>
    public class DataIO
    {
        private readonly SurfaceBody body;

        internal DataIO(SurfaceBody body) { this.body = body; }

        public void WriteDataToFile(string format, string fileName)
        {
            var text = new StringBuilder();
            text.AppendLine("Format: " + format);
            text.AppendLine("Body: " + body.Name + (body.IsSolid ? " solid" : " surface"));
            foreach (Face f in body.Faces) text.AppendLine("Face " + f.TransientKey);
            foreach (Edge e in body.Edges) text.AppendLine("Edge " + e.TransientKey + " faces " + string.Join(" ", e.FaceList.Select(f => f.TransientKey)));
            foreach (Vertex v in body.Vertices) text.AppendLine("Vertex " + v.TransientKey);
            System.IO.File.WriteAllText(fileName, text.ToString());
        }
    }

    /// <summary>Base of faces, edges and vertices: each is numbered in its part (TransientKey).</summary>
    [Serializable]
    public abstract class BodyEntity : IKeyed
    {
        internal SurfaceBody Body;
        internal int Number;
        internal string Letter;
        private AttributeSets attributeSets;

        internal BodyEntity() { }

        internal BodyEntity(SurfaceBody body, int number, string letter)
        {
            Body = body;
            Number = number;
            Letter = letter;
        }

        public virtual int TransientKey { get { return Number; } }
        public virtual AttributeSets AttributeSets { get { return attributeSets ?? (attributeSets = new AttributeSets()); } }
        public void GetReferenceKey(ref byte[] key, int keyContext) { Keys.Write(this, ref key); }
        internal virtual string Key { get { return Body.Key + Letter + Number; } }
        string IKeyed.Key { get { return Key; } }
    }

    [Serializable]
    public class Face : BodyEntity
    {
        internal Face() { }
        internal Face(SurfaceBody body, int number) : base(body, number, "F") { }
        public virtual ObjectTypeEnum Type { get { return ObjectTypeEnum.kFaceObject; } }
        public virtual SurfaceBody SurfaceBody { get { return Body; } }
        public virtual Edges Edges { get { return new Edges(Body.EdgeList.Where(e => e.FaceList.Contains(this))); } }
    }

    [Serializable]
    public class FaceProxy : Face
    {
        internal FaceProxy(ComponentOccurrence occurrence, Face native) { ContainingOccurrence = occurrence; NativeObject = native; }
        public ComponentOccurrence ContainingOccurrence { get; private set; }
        public Face NativeObject { get; private set; }
        public override ObjectTypeEnum Type { get { return ObjectTypeEnum.kFaceProxyObject; } }
        public override SurfaceBody SurfaceBody { get { return (SurfaceBody)ContainingOccurrence.Proxy(NativeObject.Body); } }
        public override Edges Edges { get { return new Edges(NativeObject.Edges.Items.Select(e => (Edge)ContainingOccurrence.Proxy(e))); } }
        public override int TransientKey { get { return NativeObject.TransientKey; } }
        public override AttributeSets AttributeSets { get { return NativeObject.AttributeSets; } }
        internal override string Key { get { return ContainingOccurrence.Path + "|" + NativeObject.Key; } }
    }

    [Serializable]
    public class Edge : BodyEntity
    {
        internal readonly List<Face> FaceList = new List<Face>();
        internal Edge() { }
        internal Edge(SurfaceBody body, int number) : base(body, number, "E") { }
        public virtual ObjectTypeEnum Type { get { return ObjectTypeEnum.kEdgeObject; } }
        public virtual Faces Faces { get { return new Faces(FaceList); } }
    }

    [Serializable]
    public class EdgeProxy : Edge
    {
        internal EdgeProxy(ComponentOccurrence occurrence, Edge native) { ContainingOccurrence = occurrence; NativeObject = native; }
        public ComponentOccurrence ContainingOccurrence { get; private set; }
        public Edge NativeObject { get; private set; }
        public override ObjectTypeEnum Type { get { return ObjectTypeEnum.kEdgeProxyObject; } }
        public override Faces Faces { get { return new Faces(NativeObject.FaceList.Select(f => (Face)ContainingOccurrence.Proxy(f))); } }
        public override int TransientKey { get { return NativeObject.TransientKey; } }
        public override AttributeSets AttributeSets { get { return NativeObject.AttributeSets; } }
        internal override string Key { get { return ContainingOccurrence.Path + "|" + NativeObject.Key; } }
    }

    [Serializable]
    public class Vertex : BodyEntity
    {
        internal readonly List<Face> FaceList = new List<Face>();
        internal Vertex() { }
        internal Vertex(SurfaceBody body, int number) : base(body, number, "V") { }
        public virtual ObjectTypeEnum Type { get { return ObjectTypeEnum.kVertexObject; } }
        public virtual Faces Faces { get { return new Faces(FaceList); } }
    }

    [Serializable]
    public class VertexProxy : Vertex
    {
        internal VertexProxy(ComponentOccurrence occurrence, Vertex native) { ContainingOccurrence = occurrence; NativeObject = native; }
        public ComponentOccurrence ContainingOccurrence { get; private set; }
        public Vertex NativeObject { get; private set; }
        public override ObjectTypeEnum Type { get { return ObjectTypeEnum.kVertexProxyObject; } }
        public override Faces Faces { get { return new Faces(NativeObject.FaceList.Select(f => (Face)ContainingOccurrence.Proxy(f))); } }
        public override int TransientKey { get { return NativeObject.TransientKey; } }
        public override AttributeSets AttributeSets { get { return NativeObject.AttributeSets; } }
        internal override string Key { get { return ContainingOccurrence.Path + "|" + NativeObject.Key; } }
    }

    /// <summary>A modelling feature (extrusion, fillet, ...): the faces it made.</summary>
    [Serializable]
    public class PartFeature : IKeyed
    {
        internal readonly List<Face> FaceList = new List<Face>();

        internal PartFeature(string name) { Name = name; }

        public ObjectTypeEnum Type { get { return ObjectTypeEnum.kPartFeatureObject; } }
        public string Name { get; set; }
        public Faces Faces { get { return new Faces(FaceList); } }
        public SurfaceBodies SurfaceBodies { get { return new SurfaceBodies(FaceList.Select(f => f.Body).Distinct()); } }
        public SurfaceBody SurfaceBody { get { return FaceList.Count == 0 ? null : FaceList[0].Body; } }
        public void GetReferenceKey(ref byte[] key, int keyContext) { Keys.Write(this, ref key); }
        string IKeyed.Key { get { return "P" + Name; } }
    }

    [Serializable]
    public class Material
    {
        public Material(string name, int id) { Name = name; InternalName = id + ":" + name; }
        public string Name { get; private set; }
        public string InternalName { get; private set; }
    }
}
