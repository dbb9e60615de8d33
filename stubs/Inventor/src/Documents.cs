// Stand-in for the Inventor API: documents, their file (a serialized document), private
// storage, attributes, parameters, units and the reference key manager.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;

namespace Inventor
{
    [Serializable]
    public abstract class _Document
    {
        [NonSerialized] internal Application App;
        [NonSerialized] private ReferenceKeyManager keyManager;
        [NonSerialized] private SelectSet selectSet;
        [NonSerialized] private View view;
        internal readonly Dictionary<string, Dictionary<string, byte[]>> Storages = new Dictionary<string, Dictionary<string, byte[]>>();
        internal string NewName;

        protected _Document(string newName)
        {
            NewName = newName;
            InternalName = "{" + Guid.NewGuid().ToString().ToUpperInvariant() + "}";
            FullFileName = "";
        }

        public abstract DocumentTypeEnum DocumentType { get; }
        internal abstract ComponentDefinition Definition { get; }
        internal abstract string Extension { get; }

        public string InternalName { get; private set; }
        public string FullFileName { get; private set; }
        public string FullDocumentName { get { return FullFileName; } }
        public string DisplayName { get { return FullFileName == "" ? NewName : Path.GetFileName(FullFileName); } }
        public bool Dirty { get; set; }
        public bool Visible { get; internal set; }
        public AttributeSets AttributeSets { get; } = new AttributeSets();
        public UnitsOfMeasure UnitsOfMeasure { get; } = new UnitsOfMeasure();
        public GraphicsDataSetsCollection GraphicsDataSetsCollection { get; } = new GraphicsDataSetsCollection();
        public Views Views { get; } = new Views();
        public SelectSet SelectSet { get { return selectSet ?? (selectSet = new SelectSet()); } }
        internal View View { get { return view ?? (view = new View()); } }
        public ReferenceKeyManager ReferenceKeyManager { get { return keyManager ?? (keyManager = new ReferenceKeyManager((Document)this)); } }

        public void Activate()
        {
            App.ActiveDocument = (Document)this;
        }

        /// <summary>
        /// This does nothing in the stub. The host's Update recomputes the document.
        /// </summary>
        public void Update() { }

        public void Save()
        {
            if (FullFileName == "") throw new InvalidOperationException("The document has no file yet");
            SaveAs(FullFileName, false);
        }

        /// <summary>
        /// Writes the document to the file; a copy leaves the document's own name as it was. The
        /// save events carry "SaveCopyAsFileName" for a copy.
        /// </summary>
        public void SaveAs(string fileName, bool saveCopyAs)
        {
            var context = new NameValueMap();
            if (saveCopyAs) context.Add("SaveCopyAsFileName", fileName);
            App.ApplicationEvents.FireSave((Document)this, EventTimingEnum.kBefore, context);
            string own = FullFileName;
            FullFileName = fileName;
            using (var file = File.Create(fileName)) new BinaryFormatter().Serialize(file, this);
            if (saveCopyAs) FullFileName = own;
            else Dirty = false;
            App.ApplicationEvents.FireSave((Document)this, EventTimingEnum.kAfter, context);
        }

        /// <summary>Closes the document; without skipSave a dirty document with a file is saved first.</summary>
        public void Close(bool skipSave = false)
        {
            if (!skipSave && Dirty && FullFileName != "") Save();
            string name = FullDocumentName;
            App.ApplicationEvents.FireClose((Document)this, name, EventTimingEnum.kBefore);
            App.Documents.Remove((Document)this);
            App.ApplicationEvents.FireClose((Document)this, name, EventTimingEnum.kAfter);
        }

        public bool HasPrivateStorage(string storageName)
        {
            return Storages.ContainsKey(storageName);
        }

        /// <summary>The named storage of the document, as the COM IStorage the host hands out.</summary>
        public object GetPrivateStorage(string storageName, bool createIfNotFound)
        {
            if (!Storages.ContainsKey(storageName))
            {
                if (!createIfNotFound) return null;
                Storages.Add(storageName, new Dictionary<string, byte[]>());
            }
            return ComObject.Wrap(new PrivateStorage(Storages[storageName]), typeof(IStorageSlots));
        }

        internal void Attach(Application app)
        {
            App = app;
            foreach (Document part in ReferencedDocuments()) part.App = app;
        }

        internal IEnumerable<Document> ReferencedDocuments()
        {
            var assembly = Definition as AssemblyComponentDefinition;
            if (assembly == null) return new Document[0];
            return assembly.Occurrences.List.Select(o => (Document)o.Definition.Document)
                .SelectMany(d => d.ReferencedDocuments().Concat(new[] { d })).Distinct();
        }
    }

    [Serializable]
    public abstract class Document : _Document
    {
        protected Document(string newName) : base(newName) { }
    }

    [Serializable]
    public class PartDocument : Document
    {
        public PartDocument(string newName = "Part1") : base(newName)
        {
            ComponentDefinition = new PartComponentDefinition { Owner = this };
        }

        public override DocumentTypeEnum DocumentType { get { return DocumentTypeEnum.kPartDocumentObject; } }
        public PartComponentDefinition ComponentDefinition { get; private set; }
        internal override ComponentDefinition Definition { get { return ComponentDefinition; } }
        internal override string Extension { get { return ".ipt"; } }
    }

    [Serializable]
    public class AssemblyDocument : Document
    {
        public AssemblyDocument(string newName = "Assembly1", bool weldment = false) : base(newName)
        {
            ComponentDefinition = weldment ? new WeldmentComponentDefinition() : new AssemblyComponentDefinition();
            ComponentDefinition.Owner = this;
        }

        public override DocumentTypeEnum DocumentType { get { return DocumentTypeEnum.kAssemblyDocumentObject; } }
        public AssemblyComponentDefinition ComponentDefinition { get; private set; }
        internal override ComponentDefinition Definition { get { return ComponentDefinition; } }
        internal override string Extension { get { return ".iam"; } }
    }

    /// <summary>The open documents. Open reads a file that SaveAs wrote.</summary>
    public class Documents : IEnumerable
    {
        private readonly Application app;
        private readonly List<Document> list = new List<Document>();
        private int newCount;

        internal Documents(Application app) { this.app = app; }

        public int Count { get { return list.Count; } }
        public IEnumerator GetEnumerator() { return list.ToList().GetEnumerator(); }

        /// <summary>Adds a new document of the kind to the session and makes it the active one.</summary>
        public Document Add(DocumentTypeEnum documentType, string templateFileName = "", bool createVisible = true)
        {
            // templateFileName is ignored here. The host builds the new document from that
            // template.
            newCount++;
            Document doc = documentType == DocumentTypeEnum.kAssemblyDocumentObject
                ? (Document)new AssemblyDocument("Assembly" + newCount) : new PartDocument("Part" + newCount);
            return AddNew(doc, createVisible);
        }

        /// <summary>Takes a document built in code into the session as a new one.</summary>
        public Document AddNew(Document doc, bool createVisible = true)
        {
            doc.Attach(app);
            foreach (Document part in doc.ReferencedDocuments()) if (!list.Contains(part)) list.Add(part);
            list.Add(doc);
            doc.Visible = createVisible;
            app.ApplicationEvents.FireNew(doc, EventTimingEnum.kBefore);
            if (createVisible) app.ActiveDocument = doc;
            app.ApplicationEvents.FireNew(doc, EventTimingEnum.kAfter);
            return doc;
        }

        public Document Open(string fullDocumentName, bool openVisible = true)
        {
            Document open = list.FirstOrDefault(d => string.Equals(d.FullFileName, fullDocumentName, StringComparison.OrdinalIgnoreCase));
            if (open != null)
            {
                if (openVisible) { open.Visible = true; app.ActiveDocument = open; }
                return open;
            }
            app.ApplicationEvents.FireOpen(null, fullDocumentName, EventTimingEnum.kBefore);
            Document doc;
            using (var file = File.OpenRead(fullDocumentName)) doc = (Document)new BinaryFormatter().Deserialize(file);
            doc.Attach(app);
            foreach (Document part in doc.ReferencedDocuments()) list.Add(part);
            list.Add(doc);
            doc.Visible = openVisible;
            if (openVisible) app.ActiveDocument = doc;
            app.ApplicationEvents.FireOpen(doc, fullDocumentName, EventTimingEnum.kAfter);
            return doc;
        }

        internal void Remove(Document doc)
        {
            list.Remove(doc);
            if (app.ActiveDocument == doc) app.ActiveDocument = list.LastOrDefault(d => d.Visible);
        }
    }

    /// <summary>
    /// Names entities by keys that stay valid across sessions: the occurrence path, then the
    /// body and the entity's number in its part.
    /// </summary>
    public class ReferenceKeyManager
    {
        private readonly Document document;
        private int lastContext;

        internal ReferenceKeyManager(Document document) { this.document = document; }

        public Application Application { get { return document.App; } }

        public int CreateKeyContext() { return ++lastContext; }

        public void SaveContextToArray(int keyContext, ref byte[] contextArray)
        {
            // keyContext is ignored. Every context is saved as the document's internal name,
            // whereas the host saves the data of the context it is given.
            contextArray = Encoding.UTF8.GetBytes(document.InternalName);
        }

        public int LoadContextFromArray(ref byte[] contextArray)
        {
            // Only null or empty input is rejected; the bytes are never read. Any non-empty array
            // gives a fresh context number, whatever document or context it came from.
            if (contextArray == null || contextArray.Length == 0) throw new ArgumentException("Empty key context");
            return ++lastContext;
        }

        /// <summary>The entity that the key names in this document; throws when there is none.</summary>
        public object BindKeyToObject(ref byte[] referenceKey, int keyContext, out object matchType)
        {
            // keyContext is not used and matchType always comes back null here. The host reports
            // through matchType how the key was matched.
            matchType = null;
            // Keys here are plain UTF-8 text that Find splits at '|' and '/'. The host's reference
            // keys are opaque bytes.
            string key = Encoding.UTF8.GetString(referenceKey);
            object found = Find(key);
            if (found == null) throw new ArgumentException("The key names no object in " + document.DisplayName);
            return found;
        }

        private object Find(string key)
        {
            string path = null, native = key;
            int bar = key.IndexOf('|');
            if (bar >= 0) { path = key.Substring(0, bar); native = key.Substring(bar + 1); }
            var assembly = document.Definition as AssemblyComponentDefinition;
            if (bar < 0 && assembly != null) return FindOccurrence(assembly, key);
            ComponentOccurrence occurrence = null;
            PartComponentDefinition part = document.Definition as PartComponentDefinition;
            if (path != null)
            {
                if (assembly == null) return null;
                occurrence = FindOccurrence(assembly, path);
                part = occurrence == null ? null : occurrence.Definition as PartComponentDefinition;
            }
            if (part == null) return null;
            object entity = FindInPart(part, native);
            return entity == null || occurrence == null ? entity : occurrence.Proxy(entity);
        }

        private static ComponentOccurrence FindOccurrence(AssemblyComponentDefinition assembly, string path)
        {
            ComponentOccurrence current = null;
            foreach (string name in path.Split('/'))
            {
                var candidates = current == null ? assembly.Occurrences.List : current.SubOccurrences.Items;
                current = candidates.FirstOrDefault(o => o.Name == name);
                if (current == null) return null;
            }
            return current;
        }

        private static object FindInPart(PartComponentDefinition part, string key)
        {
            if (key == "D") return part;
            if (key.StartsWith("P")) return part.FeatureList.FirstOrDefault(f => f.Name == key.Substring(1));
            foreach (SurfaceBody body in part.BodyList)
            {
                if (key == body.Key) return body;
                foreach (Face f in body.FaceList) if (key == f.Key) return f;
                foreach (Edge e in body.EdgeList) if (key == e.Key) return e;
                foreach (Vertex v in body.VertexList) if (key == v.Key) return v;
            }
            return null;
        }
    }

    [Serializable]
    public class Parameter
    {
        private string expression;

        internal Parameter(string name, string expression, string units) { Name = name; Units = units; Expression = expression; }

        public string Name { get; private set; }
        public string Units { get; private set; }

        /// <summary>The value as typed, e.g. "10 mm"; setting it takes its leading number as Value.</summary>
        public string Expression
        {
            get { return expression; }
            set
            {
                double v;
                // Only the leading number is taken, and the units word is not applied. So "10 mm"
                // gives Value 10, and "2*5 mm" throws. The host evaluates the whole expression and
                // gives Value in database units, centimetres for length, so "10 mm" there gives 1.
                string number = value.Trim().Split(' ')[0];
                if (!double.TryParse(number, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out v))
                    throw new ArgumentException("Not a valid expression: " + value);
                expression = value;
                Value = v;
            }
        }

        public double Value { get; private set; }
    }

    [Serializable]
    public class Parameters : IEnumerable
    {
        private readonly List<Parameter> list = new List<Parameter>();

        public int Count { get { return list.Count; } }
        public IEnumerator GetEnumerator() { return list.GetEnumerator(); }

        public Parameter this[string name]
        {
            get
            {
                Parameter p = list.FirstOrDefault(x => x.Name == name);
                if (p == null) throw new ArgumentException("No parameter " + name);
                return p;
            }
        }

        public Parameter this[int index] { get { return list[index - 1]; } }

        public Parameter Add(string name, string expression, string units)
        {
            var p = new Parameter(name, expression, units);
            list.Add(p);
            return p;
        }
    }

    [Serializable]
    public class Attribute
    {
        internal Attribute(string name, ValueTypeEnum valueType, object value) { Name = name; ValueType = valueType; Value = value; }
        public string Name { get; private set; }
        public ValueTypeEnum ValueType { get; private set; }
        public object Value { get; set; }
    }

    [Serializable]
    public class AttributeSet : IEnumerable
    {
        private readonly List<Attribute> list = new List<Attribute>();
        private readonly AttributeSets owner;

        internal AttributeSet(AttributeSets owner, string name) { this.owner = owner; Name = name; }

        public string Name { get; private set; }
        public int Count { get { return list.Count; } }
        public IEnumerator GetEnumerator() { return list.GetEnumerator(); }
        public bool NameIsUsed(string name) { return list.Any(a => a.Name == name); }
        public Attribute this[string name] { get { return list.First(a => a.Name == name); } }

        public Attribute Add(string name, ValueTypeEnum valueType, object value)
        {
            if (NameIsUsed(name)) throw new ArgumentException("Attribute " + name + " exists");
            var a = new Attribute(name, valueType, value);
            list.Add(a);
            return a;
        }

        public void Delete() { owner.List.Remove(this); }
    }

    [Serializable]
    public class AttributeSets : IEnumerable
    {
        internal readonly List<AttributeSet> List = new List<AttributeSet>();

        public int Count { get { return List.Count; } }
        public IEnumerator GetEnumerator() { return List.GetEnumerator(); }
        public bool NameIsUsed(string name) { return List.Any(s => s.Name == name); }
        public AttributeSet this[string name] { get { return List.First(s => s.Name == name); } }

        public AttributeSet Add(string name)
        {
            if (NameIsUsed(name)) throw new ArgumentException("Attribute set " + name + " exists");
            var s = new AttributeSet(this, name);
            List.Add(s);
            return s;
        }
    }

    [Serializable]
    public class UnitsOfMeasure
    {
        public UnitsOfMeasure() { LengthUnits = UnitsTypeEnum.kMillimeterLengthUnits; AngleUnits = UnitsTypeEnum.kDegreeAngleUnits; }

        public UnitsTypeEnum LengthUnits { get; set; }
        public UnitsTypeEnum AngleUnits { get; set; }

        public string GetStringFromType(UnitsTypeEnum unitsType)
        {
            switch (unitsType)
            {
                case UnitsTypeEnum.kMillimeterLengthUnits: return "mm";
                case UnitsTypeEnum.kCentimeterLengthUnits: return "cm";
                case UnitsTypeEnum.kMeterLengthUnits: return "m";
                case UnitsTypeEnum.kInchLengthUnits: return "in";
                case UnitsTypeEnum.kDegreeAngleUnits: return "deg";
                // Every unit not listed above falls to "rad" here, length units among them. The
                // host returns the proper string for each unit.
                default: return "rad";
            }
        }
    }

    [Serializable]
    public class Views : InventorCollection<object> { }

    /// <summary>A document's window; nothing is drawn, Update counts the redraws asked for.</summary>
    public class View
    {
        public int Updates { get; private set; }

        public void Update() { Updates++; }
    }
}
