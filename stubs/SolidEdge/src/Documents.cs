// Stand-in for the Solid Edge API (not the real one): documents with their variables, bodies
// and units. A document is stored as a plain text file of its own (lines "type", "unit",
// "variable" and "body"), so open and save round-trip; no geometry is modelled.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using SolidEdgeConstants;
using SolidEdgeGeometry;

namespace SolidEdgeConstants
{
    public enum UnitTypeConstants { igUnitDistance = 1, igUnitAngle = 10 }
}

namespace SolidEdgeGeometry
{
    /// <summary>A body of a document: its topology as entity ids, and its material.</summary>
    public class Body
    {
        public Body(string name, bool isSolid, string material, int[] faces, int[] edges, int[] vertices)
        {
            Name = name;
            IsSolid = isSolid;
            Material = material ?? "";
            Faces = faces;
            Edges = edges;
            Vertices = vertices;
            Visible = true;
        }

        public string Name { get; private set; }
        public bool IsSolid { get; private set; }
        public string Material { get; set; }
        public bool Visible { get; set; }
        /// <summary>
        /// Topology is held as plain id arrays. The Solid Edge Body instead gives collections of
        /// Face, Edge and Vertex objects through its Faces, Edges and Vertices methods.
        /// </summary>
        public int[] Faces { get; private set; }
        public int[] Edges { get; private set; }
        public int[] Vertices { get; private set; }
    }
}

namespace SolidEdgeFramework
{
    public enum DocumentTypeConstants { igPartDocument = 1, igAssemblyDocument = 3, igSheetMetalDocument = 4 }

    public class Variable
    {
        private string _formula;

        public Variable(string name, string formula, string units)
        {
            Name = name;
            Units = units ?? "";
            Formula = formula;
        }

        public string Name { get; private set; }

        /// <summary>The unit of the value; empty for a number without unit.</summary>
        public string Units { get; private set; }

        /// <summary>
        /// A number set through Formula is kept exactly as written, with no conversion by Units.
        /// Solid Edge keeps Value in database units (metres, radians), so a "25" with unit mm reads
        /// back here as 25, not 0.025.
        /// </summary>
        public double Value { get; set; }

        /// <summary>Setting a number sets the value; any other formula is kept as text.</summary>
        public string Formula
        {
            get { return _formula ?? Value.ToString(CultureInfo.InvariantCulture); }
            set
            {
                double v;
                if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out v))
                {
                    Value = v;
                    _formula = null;
                }
                else
                {
                    _formula = value;
                }
            }
        }
    }

    public class Variables : IEnumerable
    {
        private readonly List<Variable> _variables = new List<Variable>();

        public int Count
        {
            get { return _variables.Count; }
        }

        public Variable Add(string name, string formula, string units)
        {
            var variable = new Variable(name, formula, units);
            _variables.Add(variable);
            return variable;
        }

        /// <summary>The variable of that name, or null.</summary>
        public Variable Find(string name)
        {
            return _variables.FirstOrDefault(v => v.Name == name);
        }

        public IEnumerator GetEnumerator()
        {
            return _variables.GetEnumerator();
        }
    }

    public class UnitsOfMeasure
    {
        private readonly Dictionary<UnitTypeConstants, string> _units = new Dictionary<UnitTypeConstants, string>
        {
            { UnitTypeConstants.igUnitDistance, "mm" }, { UnitTypeConstants.igUnitAngle, "deg" }
        };

        public string this[UnitTypeConstants type]
        {
            get { return _units[type]; }
            set { _units[type] = value; }
        }
    }

    public class SolidEdgeDocument
    {
        private readonly ApplicationClass _application;

        internal SolidEdgeDocument(ApplicationClass application, DocumentTypeConstants type, string name)
        {
            _application = application;
            Type = type;
            Name = name;
            FullName = "";
            Variables = new Variables();
            Bodies = new List<Body>();
            UnitsOfMeasure = new UnitsOfMeasure();
        }

        public DocumentTypeConstants Type { get; private set; }
        public string Name { get; private set; }

        /// <summary>The file's path; empty until the document is saved.</summary>
        public string FullName { get; private set; }

        public Variables Variables { get; private set; }
        public List<Body> Bodies { get; private set; }
        public UnitsOfMeasure UnitsOfMeasure { get; private set; }

        public void Activate()
        {
            _application.ActiveDocument = this;
        }

        public void Save()
        {
            if (FullName == "")
                throw new InvalidOperationException("The document has never been saved");
            SaveCopyAs(FullName);
        }

        public void SaveAs(string fileName)
        {
            SaveCopyAs(fileName);
            FullName = Path.GetFullPath(fileName);
            Name = Path.GetFileName(fileName);
        }

        /// <summary>Writes the document to fileName; the document keeps its own name.</summary>
        public void SaveCopyAs(string fileName)
        {
            var lines = new List<string> { "type " + Type };
            foreach (UnitTypeConstants unit in Enum.GetValues(typeof(UnitTypeConstants)))
                lines.Add("unit " + unit + " " + UnitsOfMeasure[unit]);
            foreach (Variable v in Variables)
                lines.Add(string.Join("\t", "variable", v.Name, v.Formula, v.Units));
            foreach (Body b in Bodies)
                lines.Add(string.Join("\t", "body", b.Name, b.IsSolid, b.Material, b.Visible,
                                      string.Join(",", b.Faces), string.Join(",", b.Edges), string.Join(",", b.Vertices)));
            File.WriteAllLines(fileName, lines);
        }

        /// <summary>Closes the document; the last one opened of the others comes to the front.</summary>
        public void Close(bool saveChanges = false)
        {
            if (saveChanges)
                Save();
            _application.Documents.Remove(this);
        }

        internal static SolidEdgeDocument Read(ApplicationClass application, string fileName)
        {
            string[] lines = File.ReadAllLines(fileName);
            var type = (DocumentTypeConstants)Enum.Parse(typeof(DocumentTypeConstants), lines[0].Substring(5));
            var document = new SolidEdgeDocument(application, type, Path.GetFileName(fileName)) { FullName = Path.GetFullPath(fileName) };
            foreach (string line in lines.Skip(1))
            {
                string[] f = line.Split(line.StartsWith("unit ") ? ' ' : '\t');
                if (f[0] == "unit")
                    document.UnitsOfMeasure[(UnitTypeConstants)Enum.Parse(typeof(UnitTypeConstants), f[1])] = f[2];
                else if (f[0] == "variable")
                    document.Variables.Add(f[1], f[2], f[3]);
                else if (f[0] == "body")
                    document.Bodies.Add(new Body(f[1], bool.Parse(f[2]), f[3], Ids(f[5]), Ids(f[6]), Ids(f[7])) { Visible = bool.Parse(f[4]) });
            }
            return document;
        }

        private static int[] Ids(string list)
        {
            return list.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
        }
    }

    public class Documents : IEnumerable
    {
        private static readonly Dictionary<DocumentTypeConstants, string> Extensions = new Dictionary<DocumentTypeConstants, string>
        {
            { DocumentTypeConstants.igPartDocument, "par" }, { DocumentTypeConstants.igAssemblyDocument, "asm" },
            { DocumentTypeConstants.igSheetMetalDocument, "psm" }
        };

        private readonly ApplicationClass _application;
        private readonly List<SolidEdgeDocument> _documents = new List<SolidEdgeDocument>();
        private int _created;

        internal Documents(ApplicationClass application)
        {
            _application = application;
        }

        public int Count
        {
            get { return _documents.Count; }
        }

        /// <summary>The document at the 1-based index.</summary>
        public SolidEdgeDocument Item(int index)
        {
            return _documents[index - 1];
        }

        /// <summary>A new, unsaved document in front, named like "Part1.par".</summary>
        public SolidEdgeDocument Add(DocumentTypeConstants type)
        {
            // This takes the document type enum, where Solid Edge's Documents.Add takes a ProgID
            // string such as SolidEdge.PartDocument.
            string name = type.ToString().Substring(2).Replace("Document", "") + (++_created) + "." + Extensions[type];
            return Show(new SolidEdgeDocument(_application, type, name));
        }

        /// <summary>Opens the document file in front; a file already open comes to the front.</summary>
        public SolidEdgeDocument Open(string fileName)
        {
            var open = _documents.FirstOrDefault(d => string.Equals(d.FullName, Path.GetFullPath(fileName), StringComparison.OrdinalIgnoreCase));
            return Show(open ?? SolidEdgeDocument.Read(_application, fileName));
        }

        private SolidEdgeDocument Show(SolidEdgeDocument document)
        {
            if (!_documents.Contains(document))
                _documents.Add(document);
            document.Activate();
            return document;
        }

        internal void Remove(SolidEdgeDocument document)
        {
            _documents.Remove(document);
            _application.ActiveDocument = _documents.LastOrDefault();
        }

        public IEnumerator GetEnumerator()
        {
            return _documents.GetEnumerator();
        }
    }
}
