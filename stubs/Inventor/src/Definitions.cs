// Stand-in for the Inventor API: component definitions of parts and assemblies, occurrences and
// their patterns, iPart/iAssembly tables and representations.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Inventor
{
    [Serializable]
    public abstract class ComponentDefinition : IKeyed
    {
        private ClientGraphicsCollection clientGraphics;
        internal Document Owner;

        public abstract ObjectTypeEnum Type { get; }
        public object Document { get { return Owner; } }
        public Parameters Parameters { get; } = new Parameters();
        public RepresentationsManager RepresentationsManager { get; } = new RepresentationsManager();
        public ClientGraphicsCollection ClientGraphicsCollection { get { return clientGraphics ?? (clientGraphics = new ClientGraphicsCollection()); } }
        public abstract SurfaceBodies SurfaceBodies { get; }
        string IKeyed.Key { get { return "D"; } }
    }

    [Serializable]
    public class PartComponentDefinition : ComponentDefinition
    {
        internal readonly List<SurfaceBody> BodyList = new List<SurfaceBody>();
        internal readonly List<PartFeature> FeatureList = new List<PartFeature>();
        private int lastNumber;

        public override ObjectTypeEnum Type { get { return ObjectTypeEnum.kPartComponentDefinitionObject; } }
        public override SurfaceBodies SurfaceBodies { get { return new SurfaceBodies(BodyList); } }
        public Material Material { get; set; }
        public iPartFactory iPartFactory { get; private set; }

        /// <summary>
        /// Adds a body of the given topology: faces, edges each between two neighbouring faces,
        /// vertices each on three faces. Every entity gets the next number of the part.
        /// </summary>
        public SurfaceBody AddBody(string name, int faces, int edges, int vertices, bool solid = true)
        {
            var body = new SurfaceBody(this, BodyList.Count + 1, name, solid);
            for (int i = 0; i < faces; i++) body.FaceList.Add(new Face(body, ++lastNumber));
            for (int i = 0; i < edges; i++)
            {
                var edge = new Edge(body, ++lastNumber);
                edge.FaceList.Add(body.FaceList[i % faces]);
                edge.FaceList.Add(body.FaceList[(i + 1) % faces]);
                body.EdgeList.Add(edge);
            }
            for (int i = 0; i < vertices; i++)
            {
                var vertex = new Vertex(body, ++lastNumber);
                for (int k = 0; k < Math.Min(3, faces); k++) vertex.FaceList.Add(body.FaceList[(i + k) % faces]);
                body.VertexList.Add(vertex);
            }
            BodyList.Add(body);
            return body;
        }

        /// <summary>Adds a feature that made the given faces (numbered from 1 in the body).</summary>
        public PartFeature AddFeature(string name, SurfaceBody body, params int[] faceIndexes)
        {
            var feature = new PartFeature(name);
            foreach (int i in faceIndexes) feature.FaceList.Add(body.FaceList[i - 1]);
            FeatureList.Add(feature);
            return feature;
        }

        public PartFeatures Features { get { return new PartFeatures(FeatureList); } }

        public iPartFactory CreateFactory(params string[] memberNames)
        {
            iPartFactory = new iPartFactory(memberNames.Select(n => new iPartTableRow(n)));
            return iPartFactory;
        }
    }

    [Serializable]
    public class AssemblyComponentDefinition : ComponentDefinition
    {
        public AssemblyComponentDefinition() { Occurrences = new ComponentOccurrences(this); }

        public override ObjectTypeEnum Type { get { return ObjectTypeEnum.kAssemblyComponentDefinitionObject; } }
        public ComponentOccurrences Occurrences { get; private set; }
        public OccurrencePatterns OccurrencePatterns { get; } = new OccurrencePatterns();
        public iAssemblyFactory iAssemblyFactory { get; private set; }

        /// <summary>The bodies of all leaf occurrences, in the assembly's context.</summary>
        public override SurfaceBodies SurfaceBodies
        {
            get { return new SurfaceBodies(Occurrences.AllLeafOccurrences.Items.SelectMany(o => o.SurfaceBodies.Items)); }
        }

        public iAssemblyFactory CreateFactory(params string[] memberNames)
        {
            iAssemblyFactory = new iAssemblyFactory(memberNames.Select(n => new iAssemblyTableRow(n)));
            return iAssemblyFactory;
        }
    }

    [Serializable]
    public class WeldmentComponentDefinition : AssemblyComponentDefinition
    {
        public WeldmentComponentDefinition() { Welds = new WeldsComponentDefinition { Owner = null }; }
        public Material Material { get; set; }
        public WeldsComponentDefinition Welds { get; private set; }
    }

    /// <summary>The welds of a weldment: a part-like definition of its own.</summary>
    [Serializable]
    public class WeldsComponentDefinition : PartComponentDefinition
    {
        public override ObjectTypeEnum Type { get { return ObjectTypeEnum.kWeldsObject; } }
    }

    [Serializable]
    public class ComponentOccurrences : IEnumerable
    {
        internal readonly List<ComponentOccurrence> List = new List<ComponentOccurrence>();
        private readonly AssemblyComponentDefinition owner;

        internal ComponentOccurrences(AssemblyComponentDefinition owner) { this.owner = owner; }

        public int Count { get { return List.Count; } }
        public ComponentOccurrence this[int index] { get { return List[index - 1]; } }
        public IEnumerator GetEnumerator() { return List.GetEnumerator(); }

        /// <summary>Places the definition once more; the occurrence is named "&lt;document&gt;:&lt;n&gt;".</summary>
        public ComponentOccurrence AddByComponentDefinition(ComponentDefinition definition)
        {
            // The host's AddByComponentDefinition also takes a position matrix. This one takes
            // only the definition and keeps no position or transform for the new occurrence.
            string baseName = System.IO.Path.GetFileNameWithoutExtension(definition.Owner.DisplayName);
            int n = List.Count(o => o.Definition == definition) + 1;
            var occurrence = new ComponentOccurrence(definition, baseName + ":" + n, null);
            List.Add(occurrence);
            return occurrence;
        }

        /// <summary>Every occurrence of a part, through all sub-assemblies.</summary>
        public ComponentOccurrencesEnumerator AllLeafOccurrences
        {
            get { return new ComponentOccurrencesEnumerator(List.SelectMany(o => o.Leaves())); }
        }
    }

    [Serializable]
    public class ComponentOccurrence : IKeyed
    {
        [NonSerialized] private Dictionary<object, object> proxies;
        private readonly ComponentOccurrence parent;

        internal ComponentOccurrence(ComponentDefinition definition, string name, ComponentOccurrence parent)
        {
            Definition = definition;
            Name = name;
            this.parent = parent;
            Visible = true;
        }

        public virtual ObjectTypeEnum Type { get { return ObjectTypeEnum.kComponentOccurrenceObject; } }
        public string Name { get; set; }
        public bool Visible { get; set; }
        public ComponentDefinition Definition { get; private set; }
        public ComponentOccurrence ParentOccurrence { get { return parent; } }

        /// <summary>The occurrences of a sub-assembly, as proxies in this occurrence.</summary>
        public ComponentOccurrencesEnumerator SubOccurrences
        {
            get
            {
                var assembly = Definition as AssemblyComponentDefinition;
                if (assembly == null) return new ComponentOccurrencesEnumerator(new ComponentOccurrence[0]);
                return new ComponentOccurrencesEnumerator(assembly.Occurrences.List.Select(o => (ComponentOccurrence)Proxy(o)));
            }
        }

        /// <summary>The bodies of the part, or of every leaf below a sub-assembly, as proxies.</summary>
        public SurfaceBodies SurfaceBodies
        {
            get
            {
                var part = Definition as PartComponentDefinition;
                if (part != null) return new SurfaceBodies(part.BodyList.Select(b => (SurfaceBody)Proxy(b)));
                return new SurfaceBodies(SubOccurrences.Items.SelectMany(o => o.SurfaceBodies.Items));
            }
        }

        /// <summary>
        /// keyContext is ignored in this stub; the host uses it in building the key.
        /// </summary>
        public void GetReferenceKey(ref byte[] key, int keyContext) { Keys.Write(this, ref key); }

        internal string Path { get { return (parent == null ? "" : parent.Path + "/") + Name; } }
        string IKeyed.Key { get { return Path; } }

        internal IEnumerable<ComponentOccurrence> Leaves()
        {
            if (Definition is AssemblyComponentDefinition) return SubOccurrences.Items.SelectMany(o => o.Leaves());
            return new[] { this };
        }

        /// <summary>The one proxy of a native object of the definition in this occurrence.</summary>
        internal object Proxy(object native)
        {
            if (proxies == null) proxies = new Dictionary<object, object>();
            object proxy;
            if (!proxies.TryGetValue(native, out proxy))
            {
                if (native is SurfaceBody) proxy = new SurfaceBodyProxy(this, (SurfaceBody)native);
                else if (native is Face) proxy = new FaceProxy(this, (Face)native);
                else if (native is Edge) proxy = new EdgeProxy(this, (Edge)native);
                else if (native is Vertex) proxy = new VertexProxy(this, (Vertex)native);
                else if (native is ComponentOccurrence) proxy = new ComponentOccurrenceProxy((ComponentOccurrence)native, this);
                else throw new ArgumentException("No proxy for " + native);
                proxies.Add(native, proxy);
            }
            return proxy;
        }
    }

    [Serializable]
    public class ComponentOccurrenceProxy : ComponentOccurrence
    {
        internal ComponentOccurrenceProxy(ComponentOccurrence native, ComponentOccurrence parent)
            : base(native.Definition, native.Name, parent)
        {
            NativeObject = native;
        }

        public ComponentOccurrence NativeObject { get; private set; }
        public override ObjectTypeEnum Type { get { return ObjectTypeEnum.kComponentOccurrenceProxyObject; } }
    }

    [Serializable]
    public class OccurrencePatterns : IEnumerable
    {
        internal readonly List<OccurrencePattern> List = new List<OccurrencePattern>();

        public int Count { get { return List.Count; } }
        public IEnumerator GetEnumerator() { return List.GetEnumerator(); }

        /// <summary>A pattern of the occurrence: element 1 holds it, each further element a new copy.</summary>
        public RectangularOccurrencePattern AddRectangularPattern(ComponentOccurrences occurrences, ComponentOccurrence parentComponent, int count)
        {
            // The host's AddRectangularPattern takes an ObjectCollection of parent components,
            // direction entities, offsets and row and column counts. Here it takes one parent and
            // a count, and keeps no direction or offset. Each further element is simply another
            // placement of the same definition.
            var pattern = new RectangularOccurrencePattern("Component Pattern " + (List.Count + 1));
            for (int i = 1; i <= count; i++)
            {
                var element = new OccurrencePatternElement("Element:" + i);
                element.List.Add(i == 1 ? parentComponent : occurrences.AddByComponentDefinition(parentComponent.Definition));
                pattern.Elements.Add(element);
            }
            List.Add(pattern);
            return pattern;
        }
    }

    [Serializable]
    public class OccurrencePattern
    {
        internal readonly List<OccurrencePatternElement> Elements = new List<OccurrencePatternElement>();

        internal OccurrencePattern(string name) { Name = name; }

        public string Name { get; set; }
        public OccurrencePatternElements OccurrencePatternElements { get { return new OccurrencePatternElements(Elements); } }
    }

    [Serializable]
    public class RectangularOccurrencePattern : OccurrencePattern
    {
        internal RectangularOccurrencePattern(string name) : base(name) { }
        public ObjectTypeEnum Type { get { return ObjectTypeEnum.kRectangularOccurrencePatternObject; } }
    }

    [Serializable]
    public class OccurrencePatternElement
    {
        internal readonly List<ComponentOccurrence> List = new List<ComponentOccurrence>();

        internal OccurrencePatternElement(string name) { Name = name; }

        public ObjectTypeEnum Type { get { return ObjectTypeEnum.kOccurrencePatternElementObject; } }
        public string Name { get; set; }
        public ComponentOccurrencesEnumerator Occurrences { get { return new ComponentOccurrencesEnumerator(List); } }
    }

    [Serializable]
    public class iPartTableRow
    {
        internal iPartTableRow(string memberName) { MemberName = memberName; }
        public string MemberName { get; private set; }
    }

    [Serializable]
    public class iPartTableRows : InventorCollection<iPartTableRow> { internal iPartTableRows(IEnumerable<iPartTableRow> r) : base(r) { } }

    [Serializable]
    public class iPartFactory
    {
        private readonly List<iPartTableRow> rows;

        internal iPartFactory(IEnumerable<iPartTableRow> rows) { this.rows = rows.ToList(); DefaultRow = this.rows.FirstOrDefault(); }

        public iPartTableRow DefaultRow { get; set; }
        public iPartTableRows TableRows { get { return new iPartTableRows(rows); } }
    }

    [Serializable]
    public class iAssemblyTableRow
    {
        internal iAssemblyTableRow(string memberName) { MemberName = memberName; }
        public string MemberName { get; private set; }
    }

    [Serializable]
    public class iAssemblyTableRows : InventorCollection<iAssemblyTableRow> { internal iAssemblyTableRows(IEnumerable<iAssemblyTableRow> r) : base(r) { } }

    [Serializable]
    public class iAssemblyFactory
    {
        private readonly List<iAssemblyTableRow> rows;

        internal iAssemblyFactory(IEnumerable<iAssemblyTableRow> rows) { this.rows = rows.ToList(); DefaultRow = this.rows.FirstOrDefault(); }

        public iAssemblyTableRow DefaultRow { get; set; }
        public iAssemblyTableRows TableRows { get { return new iAssemblyTableRows(rows); } }
    }

    /// <summary>A named representation (design view, positional, level of detail); one of each kind is active.</summary>
    [Serializable]
    public class Representation
    {
        private readonly Representations owner;

        internal Representation(Representations owner, string name) { this.owner = owner; Name = name; }

        public string Name { get; private set; }
        public void Activate() { owner.Active = this; }
    }

    [Serializable]
    public class DesignViewRepresentation : Representation { internal DesignViewRepresentation(Representations o, string n) : base(o, n) { } }
    [Serializable]
    public class PositionalRepresentation : Representation { internal PositionalRepresentation(Representations o, string n) : base(o, n) { } }
    [Serializable]
    public class LevelOfDetailRepresentation : Representation { internal LevelOfDetailRepresentation(Representations o, string n) : base(o, n) { } }

    [Serializable]
    public class Representations : IEnumerable
    {
        internal readonly List<Representation> List = new List<Representation>();
        private readonly int kind;

        internal Representations(int kind) { this.kind = kind; }

        internal Representation Active { get; set; }
        public int Count { get { return List.Count; } }
        public IEnumerator GetEnumerator() { return List.GetEnumerator(); }

        public Representation Add(string name)
        {
            Representation r = kind == 0 ? new DesignViewRepresentation(this, name)
                : kind == 1 ? (Representation)new PositionalRepresentation(this, name) : new LevelOfDetailRepresentation(this, name);
            List.Add(r);
            if (Active == null) Active = r;
            return r;
        }
    }

    [Serializable]
    public class RepresentationsManager
    {
        public Representations DesignViewRepresentations { get; } = new Representations(0);
        public Representations PositionalRepresentations { get; } = new Representations(1);
        public Representations LevelOfDetailRepresentations { get; } = new Representations(2);

        public DesignViewRepresentation ActiveDesignViewRepresentation { get { return (DesignViewRepresentation)DesignViewRepresentations.Active; } }
        public PositionalRepresentation ActivePositionalRepresentation { get { return (PositionalRepresentation)PositionalRepresentations.Active; } }
        public LevelOfDetailRepresentation ActiveLevelOfDetailRepresentation { get { return (LevelOfDetailRepresentation)LevelOfDetailRepresentations.Active; } }
    }

    /// <summary>
    /// Both collections are empty and have no Add here. The host's ClientGraphicsCollection and
    /// GraphicsDataSetsCollection each add a new item through Add with a client id.
    /// </summary>
    [Serializable]
    public class ClientGraphicsCollection : InventorCollection<object> { }
    [Serializable]
    public class GraphicsDataSetsCollection : InventorCollection<object> { }
}
