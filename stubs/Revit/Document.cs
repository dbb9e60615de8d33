// Stand-in for the Revit API (no package of it is served): documents, elements, categories,
// transactions, collectors and the SAT export. A document holds the elements that a host (the
// example or a test) adds; the export writes the bodies of the elements that a view shows.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.ApplicationServices;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// A document keeps its elements in a dictionary by id, numbered from 100000 as they are added,
    /// and collectors, deletion and export all read that dictionary. A Transaction only marks the
    /// document modifiable, since no method here checks for an open transaction.
    /// </summary>
    public class ElementId : IComparable<ElementId>
    {
        public ElementId(int id) { IntegerValue = id; }
        public ElementId(BuiltInCategory category) { IntegerValue = (int)category; }
        public int IntegerValue { get; }
        public static ElementId InvalidElementId { get; } = new ElementId(-1);
        public static bool operator ==(ElementId a, ElementId b) => ReferenceEquals(a, b) || (!ReferenceEquals(a, null) && !ReferenceEquals(b, null) && a.IntegerValue == b.IntegerValue);
        public static bool operator !=(ElementId a, ElementId b) => !(a == b);
        public override bool Equals(object o) => o is ElementId other && other.IntegerValue == IntegerValue;
        public override int GetHashCode() => IntegerValue;
        public int CompareTo(ElementId other) => IntegerValue.CompareTo(other.IntegerValue);
        public override string ToString() => IntegerValue.ToString();
    }

    public enum BuiltInCategory
    {
        INVALID = -1,
        OST_Mass = -2003400, OST_Windows = -2000014, OST_Doors = -2000023, OST_Walls = -2000011, OST_Floors = -2000032,
        OST_Roofs = -2000035, OST_Ceilings = -2000038, OST_Rooms = -2000160, OST_Stairs = -2000120,
        OST_CurtainWallPanels = -2000170, OST_CurtainWallMullions = -2000171, OST_CLines = -2000083,
        OST_Parts = -2000269, OST_Levels = -2000240, OST_Views = -2000279, OST_GenericModel = -2000151,
        OST_MassFloor = -2003410, OST_Furniture = -2000080,
    }

    public enum CategoryType { Model, Annotation, Internal, AnalyticalModel }

    public class Category
    {
        internal Category(BuiltInCategory category)
        {
            Id = new ElementId(category);
            // Names come from the enum name without its "OST_" prefix, so OST_Walls gives "Walls"
            // and OST_CurtainWallPanels gives "Curtain Panels", unlike Revit, which gives each
            // category its own localized display name.
            Name = category.ToString().Substring(4).Replace("CurtainWall", "Curtain ").Replace("Wall", "Wall").Trim();
            CategoryType = category == BuiltInCategory.OST_CLines || category == BuiltInCategory.OST_Levels ? CategoryType.Annotation : CategoryType.Model;
        }
        public ElementId Id { get; }
        public string Name { get; }
        public bool IsTagCategory => false;
        public CategoryType CategoryType { get; }
    }

    public class Categories
    {
        private readonly Dictionary<BuiltInCategory, Category> categories = new Dictionary<BuiltInCategory, Category>();
        public Category get_Item(BuiltInCategory category)
        {
            Category result;
            if (!categories.TryGetValue(category, out result))
            {
                categories[category] = result = new Category(category);
            }
            return result;
        }
    }

    public class Settings { public Categories Categories { get; } = new Categories(); }

    public class Units { public Units(UnitSystem system) { System = system; } public UnitSystem System { get; } }
    public enum UnitSystem { Imperial, Metric }
    public class SaveAsOptions { public bool OverwriteExistingFile { get; set; } }
    public class SATExportOptions { }
    public enum MassDisplayTemporaryOverrideType { NoOverride, ShowMassFormAndFloors, ShowMassFormAndFloorsAndView, On = ShowMassFormAndFloors }

    public class ElementSet { }
    public class CategorySet { }

    public class Document : IDisposable
    {
        private readonly Dictionary<int, Element> elements = new Dictionary<int, Element>();
        private int nextId = 100000;
        private Units units = new Units(UnitSystem.Imperial);

        public Document(Application application, bool isFamilyDocument)
        {
            Application = application;
            IsFamilyDocument = isFamilyDocument;
            ProjectInformation = Add(new ProjectInfo());
            Add(new AreaVolumeSettings());
            SiteLocation = Add(new SiteLocation());
            ActiveProjectLocation = Add(new ProjectLocation());
            Add(new ViewFamilyType("3D View", ViewFamily.ThreeDimensional));
            Add(new ViewFamilyType("Floor Plan", ViewFamily.FloorPlan));
        }

        public Application Application { get; }
        public bool IsFamilyDocument { get; }
        public string Title { get; set; } = "Project1";
        public string PathName { get; private set; } = string.Empty;
        public Settings Settings { get; } = new Settings();
        public ProjectInfo ProjectInformation { get; }
        public SiteLocation SiteLocation { get; }
        public ProjectLocation ActiveProjectLocation { get; }
        public MassDisplayTemporaryOverrideType MassDisplayTemporaryOverride { get; set; }
        public bool IsModifiable => OpenTransaction != null;
        internal Transaction OpenTransaction { get; set; }
        public bool IsClosed { get; private set; }

        /// <summary>Adds an element (the host's way of building a model); gives it an id and a unique id.</summary>
        public T Add<T>(T element) where T : Element
        {
            element.Attach(this, new ElementId(nextId++));
            elements[element.Id.IntegerValue] = element;
            return element;
        }

        internal IEnumerable<Element> Elements => elements.Values;

        public Element GetElement(ElementId id)
        {
            Element element;
            return id != null && elements.TryGetValue(id.IntegerValue, out element) ? element : null;
        }

        public Element GetElement(string uniqueId) => uniqueId == null ? null : elements.Values.FirstOrDefault(e => e.UniqueId == uniqueId);

        public ICollection<ElementId> Delete(ElementId id)
        {
            // Nothing checks for an open transaction here, unlike Revit, which throws when a
            // document is modified outside one. Elements whose HostId is the deleted id are
            // deleted in turn, and their ids follow it in the returned list.
            var element = GetElement(id);
            if (element == null)
            {
                throw new Autodesk.Revit.Exceptions.ArgumentException("The element does not exist: " + id);
            }
            var deleted = new List<ElementId> { id };
            elements.Remove(id.IntegerValue);
            foreach (var dependent in elements.Values.Where(e => e.HostId == id).ToList())
            {
                deleted.AddRange(Delete(dependent.Id));
            }
            return deleted;
        }

        /// <summary>
        /// Writes one SAT file per view: folder/name.sat for a single view (".sat" added unless the
        /// name ends with it), folder/name-viewname.sat for each of several views. A file holds four
        /// header lines, then one body line per element that its view shows with geometry (its
        /// unique id and bounding box). Returns false when no view is given.
        /// </summary>
        public bool Export(string folder, string name, ICollection<ElementId> views, SATExportOptions options)
        {
            var shown = views.Select(GetElement).OfType<View>().ToList();
            if (shown.Count == 0)
            {
                return false;
            }
            var stem = name.EndsWith(".sat", StringComparison.OrdinalIgnoreCase) ? name.Substring(0, name.Length - 4) : name;
            Directory.CreateDirectory(folder);
            foreach (var view in shown)
            {
                var lines = new List<string> { "700 0 1 0", "@8 Revit stand-in @11 ACIS export @24 " + DateTime.UtcNow.ToString("u"), "1 9.9999999999999995e-07 1e-10", "body count " };
                foreach (var element in elements.Values.Where(e => e.Box != null && view.Shows(e)))
                {
                    lines.Add(string.Format(System.Globalization.CultureInfo.InvariantCulture, "body {0} {1} {2} {3} {4} {5} {6} {7}",
                        element.UniqueId, element.Name, element.Box.Min.X, element.Box.Min.Y, element.Box.Min.Z, element.Box.Max.X, element.Box.Max.Y, element.Box.Max.Z));
                }
                // The fourth header line gets the number of body lines, so a view showing two
                // elements gives "body count 2".
                lines[3] += lines.Count - 4;
                File.WriteAllLines(Path.Combine(folder, (shown.Count == 1 ? stem : stem + "-" + view.Name) + ".sat"), lines);
            }
            return true;
        }

        public void SaveAs(string filepath, SaveAsOptions options)
        {
            if (File.Exists(filepath) && (options == null || !options.OverwriteExistingFile))
            {
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("The file exists: " + filepath);
            }
            File.WriteAllText(filepath, "Revit stand-in document " + Title + ", " + elements.Count + " elements");
            PathName = filepath;
            Application.Saved(filepath, this);
        }

        public void Save()
        {
            if (string.IsNullOrEmpty(PathName))
            {
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("The document has never been saved.");
            }
            SaveAs(PathName, new SaveAsOptions { OverwriteExistingFile = true });
        }

        public bool Close() { IsClosed = true; return true; }
        /// <summary>
        /// saveModified is ignored and nothing is written, unlike Revit, which saves a modified
        /// document first when it is true.
        /// </summary>
        public bool Close(bool saveModified) => Close();
        public Units GetUnits() => units;
        public void SetUnits(Units units) => this.units = units;
        public void Dispose() { }
    }

    public enum TransactionStatus { Uninitialized, Started, RolledBack, Committed, Error }

    public class Transaction : IDisposable
    {
        private readonly Document document;
        private string name;
        public Transaction(Document document) { this.document = document; }
        public Transaction(Document document, string name) : this(document) { this.name = name; }
        public TransactionStatus Status { get; private set; }
        public TransactionStatus Start() => Start(name);

        public TransactionStatus Start(string name)
        {
            if (document.OpenTransaction != null)
            {
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("A transaction is already open: " + document.OpenTransaction.name);
            }
            this.name = name;
            document.OpenTransaction = this;
            return Status = TransactionStatus.Started;
        }

        public TransactionStatus Commit() => End(TransactionStatus.Committed);
        public TransactionStatus RollBack() => End(TransactionStatus.RolledBack);
        public TransactionStatus GetStatus() => Status;

        private TransactionStatus End(TransactionStatus status)
        {
            if (Status != TransactionStatus.Started)
            {
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("The transaction has not been started.");
            }
            document.OpenTransaction = null;
            return Status = status;
        }

        public void Dispose()
        {
            if (Status == TransactionStatus.Started)
            {
                RollBack();
            }
        }
    }

    public class FilteredElementCollector : IEnumerable<Element>
    {
        private IEnumerable<Element> elements;

        /// <summary>
        /// Unfiltered iteration is allowed here, unlike Revit, which throws when elements are taken
        /// from a collector that has no filter applied.
        /// </summary>
        public FilteredElementCollector(Document document) { elements = document.Elements.ToList(); }

        public FilteredElementCollector(Document document, ElementId viewId)
        {
            var view = (View)document.GetElement(viewId);
            elements = document.Elements.Where(e => !(e is ElementType) && view.Shows(e)).ToList();
        }

        public FilteredElementCollector OfClass(Type type) { elements = elements.Where(type.IsInstanceOfType); return this; }
        public FilteredElementCollector OfCategory(BuiltInCategory category) { elements = elements.Where(e => e.Category != null && e.Category.Id.IntegerValue == (int)category); return this; }
        public FilteredElementCollector OfCategoryId(ElementId categoryId) { elements = elements.Where(e => e.Category != null && e.Category.Id == categoryId); return this; }
        public FilteredElementCollector WhereElementIsNotElementType() { elements = elements.Where(e => !(e is ElementType)); return this; }
        public FilteredElementCollector WhereElementIsElementType() { elements = elements.Where(e => e is ElementType); return this; }
        public FilteredElementCollector WherePasses(ElementCategoryFilter filter) { elements = elements.Where(filter.PassesFilter); return this; }
        public IList<Element> ToElements() => elements.ToList();
        public ICollection<ElementId> ToElementIds() => elements.Select(e => e.Id).ToList();
        public Element FirstElement() => elements.FirstOrDefault();
        public IEnumerator<Element> GetEnumerator() => elements.ToList().GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class ElementCategoryFilter
    {
        private readonly ElementId categoryId;
        public ElementCategoryFilter(BuiltInCategory category) { categoryId = new ElementId(category); }
        public ElementCategoryFilter(ElementId categoryId) { this.categoryId = categoryId; }
        public bool PassesFilter(Element element) => element.Category != null && element.Category.Id == categoryId;
    }
}
