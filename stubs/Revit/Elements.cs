// Stand-in for the Revit API (no package of it is served): elements, views, rooms, levels, walls,
// family instances, parameters and extensible storage, as the Revit add-in (004-006) calls them.
// A host builds a model with the public constructors and Document.Add.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public enum BuiltInParameter { INVALID = -1, IMPORT_SYMBOL_NAME = -1002001, ALL_MODEL_INSTANCE_COMMENTS = -1010106, ROOM_NUMBER = -1006900 }
    public enum BuiltInParameterGroup { INVALID = -1, PG_IDENTITY_DATA = -5000100, PG_DATA = -5000145, PG_ENERGY_ANALYSIS = -5000139, PG_GEOMETRY = -5000107, PG_TEXT = -5000121 }
    public enum StorageType { None, Integer, Double, String, ElementId }

    public static class LabelUtils
    {
        /// <summary>
        /// Revit returns the localized display label, such as "Identity Data". This stub builds the
        /// label from the enum name instead: it drops the prefix and turns underscores into spaces,
        /// so PG_IDENTITY_DATA gives "IDENTITY DATA" in upper case.
        /// </summary>
        public static string GetLabelFor(BuiltInParameterGroup group) => group == BuiltInParameterGroup.INVALID ? "Other" : group.ToString().Substring(3).Replace('_', ' ');
        public static string GetLabelFor(BuiltInParameter parameter) => parameter.ToString().Replace('_', ' ');
    }

    public class Definition
    {
        internal Definition(string name, BuiltInParameterGroup group) { Name = name; ParameterGroup = group; }
        public string Name { get; }
        public BuiltInParameterGroup ParameterGroup { get; }
    }

    public class Parameter
    {
        private object value;
        public Parameter(string name, BuiltInParameterGroup group, object value, bool isReadOnly = false)
        {
            Definition = new Definition(name, group);
            this.value = value;
            IsReadOnly = isReadOnly;
            StorageType = value is double ? StorageType.Double : value is int ? StorageType.Integer : value is ElementId ? StorageType.ElementId : StorageType.String;
        }
        public Definition Definition { get; }
        public StorageType StorageType { get; }
        public bool IsReadOnly { get; }
        public bool HasValue => value != null;
        public string AsString() => StorageType == StorageType.String ? (string)value : null;
        public double AsDouble() => value is double d ? d : 0;
        public int AsInteger() => value is int i ? i : 0;
        public ElementId AsElementId() => value as ElementId ?? ElementId.InvalidElementId;
        /// <summary>
        /// Revit formats the value in the document's display units. This stub gives the raw stored
        /// value in invariant culture, with no units.
        /// </summary>
        public string AsValueString() => value == null ? null : Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
        public bool Set(string v) => Assign(StorageType.String, v);
        public bool Set(double v) => Assign(StorageType.Double, v);
        public bool Set(int v) => Assign(StorageType.Integer, v);
        public bool SetValueString(string text)
        {
            double d; int i;
            if (StorageType == StorageType.Double && double.TryParse(text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d)) return Set(d);
            if (StorageType == StorageType.Integer && int.TryParse(text, out i)) return Set(i);
            return StorageType == StorageType.String && Set(text);
        }
        private bool Assign(StorageType type, object v)
        {
            if (IsReadOnly || type != StorageType) return false;
            value = v;
            return true;
        }
    }

    public class BoundingBoxXYZ
    {
        public BoundingBoxXYZ() { }
        public BoundingBoxXYZ(XYZ min, XYZ max) { Min = min; Max = max; }
        public XYZ Min { get; set; }
        public XYZ Max { get; set; }
        internal bool Contains(XYZ p) => p.X >= Min.X && p.X <= Max.X && p.Y >= Min.Y && p.Y <= Max.Y && p.Z >= Min.Z && p.Z <= Max.Z;
        internal bool Touches(BoundingBoxXYZ o, double tolerance = 1e-6) =>
            Min.X <= o.Max.X + tolerance && o.Min.X <= Max.X + tolerance && Min.Y <= o.Max.Y + tolerance && o.Min.Y <= Max.Y + tolerance && Min.Z <= o.Max.Z + tolerance && o.Min.Z <= Max.Z + tolerance;
    }

    public class Location
    {
        internal Element Owner { get; set; }
        public bool Move(XYZ translation) { Owner?.Translate(translation); return true; }
        /// <summary>
        /// The axis is ignored here. A location point only adds the angle to Rotation and keeps its
        /// point, other locations do nothing, and both return true. Revit turns the element about
        /// the given axis, which also moves it unless the axis passes through it.
        /// </summary>
        public bool Rotate(Line axis, double angle) { if (this is LocationPoint p) p.Rotation += angle; return true; }
    }

    public class LocationPoint : Location
    {
        public LocationPoint(XYZ point) { Point = point; }
        public XYZ Point { get; internal set; }
        public double Rotation { get; internal set; }
    }

    public class Element
    {
        private readonly BuiltInCategory category;
        private readonly List<Parameter> parameters = new List<Parameter>();
        private readonly Dictionary<Guid, ExtensibleStorage.Entity> entities = new Dictionary<Guid, ExtensibleStorage.Entity>();
        private Location location;

        public Element(string name, BuiltInCategory category = BuiltInCategory.INVALID, BoundingBoxXYZ box = null)
        {
            Name = name;
            this.category = category;
            Box = box;
        }

        internal void Attach(Document document, ElementId id)
        {
            Document = document;
            Id = id;
            UniqueId = Guid.NewGuid().ToString() + "-" + id.IntegerValue.ToString("x8");
            Category = category == BuiltInCategory.INVALID ? null : document.Settings.Categories.get_Item(category);
        }

        public ElementId Id { get; private set; }
        public string UniqueId { get; private set; }
        public virtual string Name { get; set; }
        public Document Document { get; private set; }
        public Category Category { get; private set; }
        public ElementId LevelId { get; set; } = ElementId.InvalidElementId;
        public ElementId TypeId { get; set; } = ElementId.InvalidElementId;
        /// <summary>The element this one depends on (a curtain panel's wall); deleted with it.</summary>
        public ElementId HostId { get; set; }
        public BoundingBoxXYZ Box { get; set; }
        public List<ElementId> MaterialIds { get; } = new List<ElementId>();
        public Location Location { get => location; set { location = value; if (value != null) value.Owner = this; } }

        public ElementId GetTypeId() => TypeId;
        /// <summary>
        /// returnPaintMaterials is ignored here. Revit returns only the materials applied with the
        /// paint tool when it is true.
        /// </summary>
        public ICollection<ElementId> GetMaterialIds(bool returnPaintMaterials) => MaterialIds.ToList();
        public void AddParameter(Parameter parameter) => parameters.Add(parameter);
        public IList<Parameter> GetOrderedParameters() => parameters.ToList();
        public ParameterSet Parameters => new ParameterSet(parameters);
        public Parameter LookupParameter(string name) => parameters.FirstOrDefault(p => p.Definition.Name == name);
        /// <summary>
        /// This stub looks the parameter up by its label text, not by its built-in id as Revit
        /// does. Any parameter added under that label's name, such as "ROOM NUMBER", matches.
        /// </summary>
        public Parameter get_Parameter(BuiltInParameter parameter) => LookupParameter(LabelUtils.GetLabelFor(parameter));
        public bool IsHidden(View view) => view.HiddenElements.Contains(Id);
        public virtual bool CanBeHidden(View view) => Category != null;
        /// <summary>
        /// The view is ignored, and the stored box comes back even for a view that does not show
        /// the element.
        /// </summary>
        public BoundingBoxXYZ get_BoundingBox(View view) => Box;
        public virtual GeometryElement get_Geometry(Options options) => Box == null ? null : new GeometryElement(new GeometryObject[] { Solid.Box(Box, this, null) });

        internal virtual void Translate(XYZ t)
        {
            if (Box != null) Box = new BoundingBoxXYZ(Box.Min + t, Box.Max + t);
            if (Location is LocationPoint p) p.Point = p.Point + t;
        }

        public ExtensibleStorage.Entity GetEntity(ExtensibleStorage.Schema schema)
        {
            ExtensibleStorage.Entity entity;
            return entities.TryGetValue(schema.GUID, out entity) ? entity : new ExtensibleStorage.Entity();
        }

        public void SetEntity(ExtensibleStorage.Entity entity)
        {
            if (Document.OpenTransaction == null) throw new Autodesk.Revit.Exceptions.InvalidOperationException("Setting an entity needs an open transaction.");
            entities[entity.Schema.GUID] = entity;
        }

        public bool DeleteEntity(ExtensibleStorage.Schema schema)
        {
            if (Document.OpenTransaction == null) throw new Autodesk.Revit.Exceptions.InvalidOperationException("Deleting an entity needs an open transaction.");
            return entities.Remove(schema.GUID);
        }
    }

    public class ParameterSet : IEnumerable<Parameter>
    {
        private readonly List<Parameter> parameters;
        internal ParameterSet(List<Parameter> parameters) { this.parameters = parameters.ToList(); }
        public int Size => parameters.Count;
        public IEnumerator<Parameter> GetEnumerator() => parameters.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class ElementType : Element { public ElementType(string name, BuiltInCategory category = BuiltInCategory.INVALID) : base(name, category) { } public string FamilyName { get; set; } }
    public class ProjectInfo : Element { public ProjectInfo() : base("Project Information") { } }

    /// <summary>The project's place on earth: angles in radians, the time zone in hours.</summary>
    public class SiteLocation : Element
    {
        public SiteLocation() : base("Site Location") { }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double TimeZone { get; set; }
        public double Elevation { get; set; }
    }

    public class ProjectPosition
    {
        public ProjectPosition(double eastWest, double northSouth, double elevation, double angle) { EastWest = eastWest; NorthSouth = northSouth; Elevation = elevation; Angle = angle; }
        public double EastWest { get; }
        public double NorthSouth { get; }
        public double Elevation { get; }
        public double Angle { get; }
    }

    public class ProjectLocation : Element
    {
        private ProjectPosition position = new ProjectPosition(0, 0, 0, 0);
        public ProjectLocation() : base("Internal") { }
        /// <summary>
        /// The point is ignored and one stored position is returned for every point. Revit gives
        /// the position at the given point.
        /// </summary>
        public ProjectPosition GetProjectPosition(XYZ point) => position;
        public void SetProjectPosition(XYZ point, ProjectPosition position) => this.position = position;
    }
    public class Material : Element { public Material(string name) : base(name) { } }

    public class Level : Element
    {
        public Level(string name, double elevation) : base(name, BuiltInCategory.OST_Levels) { Elevation = elevation; }
        public double Elevation { get; }
    }

    public class SpatialElement : Element
    {
        public SpatialElement(string name, Level level, BoundingBoxXYZ box) : base(name, BuiltInCategory.OST_Rooms, box)
        {
            LevelId = level.Id;
            Level = level;
            Location = new LocationPoint((box.Min + box.Max) / 2);
        }
        public Level Level { get; }
        public bool IsPointInside(XYZ point) => Box.Contains(point);
    }

    public class AreaVolumeSettings : Element
    {
        public AreaVolumeSettings() : base("Area and Volume Computations") { }
        public bool ComputeVolumes { get; set; }
        /// <summary>
        /// This throws when the host has not added an AreaVolumeSettings element, while a Revit
        /// project always has one.
        /// </summary>
        public static AreaVolumeSettings GetAreaVolumeSettings(Document document) => new FilteredElementCollector(document).OfClass(typeof(AreaVolumeSettings)).Cast<AreaVolumeSettings>().First();
    }

    public class WallType : ElementType { public WallType(string familyName, string name) : base(name) { FamilyName = familyName; } }

    public class Wall : Element
    {
        public Wall(string name, WallType type, Level level, BoundingBoxXYZ box) : base(name, BuiltInCategory.OST_Walls, box) { WallType = type; TypeId = type.Id; LevelId = level.Id; }
        public WallType WallType { get; }
        /// <summary>Null for a basic wall; a curtain wall holds its panels and mullions.</summary>
        public CurtainGrid CurtainGrid { get; set; }
    }

    public class CurtainGrid
    {
        public List<ElementId> PanelIds { get; } = new List<ElementId>();
        public List<ElementId> MullionIds { get; } = new List<ElementId>();
        public ICollection<ElementId> GetPanelIds() => PanelIds.ToList();
        public ICollection<ElementId> GetMullionIds() => MullionIds.ToList();
    }

    public class FamilySymbol : ElementType { public FamilySymbol(string familyName, string name, BuiltInCategory category) : base(name, category) { FamilyName = familyName; } }

    public class FamilyInstance : Element
    {
        public FamilyInstance(string name, FamilySymbol symbol, Level level, BoundingBoxXYZ box) : base(name, (BuiltInCategory)symbol.Category.Id.IntegerValue, box)
        {
            Symbol = symbol; TypeId = symbol.Id; LevelId = level?.Id ?? ElementId.InvalidElementId;
            Location = new LocationPoint((box.Min + box.Max) / 2);
        }
        public FamilySymbol Symbol { get; }
        /// <summary>A family instance's geometry is its symbol's, as an instance.</summary>
        public override GeometryElement get_Geometry(Options options) =>
            new GeometryElement(new GeometryObject[] { new GeometryInstance(Symbol, new GeometryElement(new GeometryObject[] { Solid.Box(Box, this, Symbol) })) });
    }

    public class ImportInstance : Element { public ImportInstance(string name, BoundingBoxXYZ box) : base(name, BuiltInCategory.INVALID, box) { } }
    public class DetailCurve : Element { public DetailCurve(string name) : base(name, BuiltInCategory.OST_CLines) { } }
    public class DetailLine : DetailCurve { public DetailLine(string name) : base(name) { } }
    public class DetailArc : DetailCurve { public DetailArc(string name) : base(name) { } }

    public class LinkElementId { public LinkElementId(ElementId hostElementId) { HostElementId = hostElementId; } public ElementId HostElementId { get; } }

    public class Part : Element
    {
        private readonly ElementId source;
        public Part(string name, Element source, BoundingBoxXYZ box) : base(name, BuiltInCategory.OST_Parts, box) { this.source = source.Id; }
        public ICollection<LinkElementId> GetSourceElementIds() => new List<LinkElementId> { new LinkElementId(source) };
    }

    public class FreeFormElement : Element
    {
        private FreeFormElement(Solid solid) : base("Freeform", BuiltInCategory.OST_GenericModel, solid.Bounds) { }
        public static FreeFormElement Create(Document document, Solid solid)
        {
            if (!document.IsFamilyDocument) throw new Autodesk.Revit.Exceptions.InvalidOperationException("Free form elements are made in family documents.");
            return document.Add(new FreeFormElement(solid));
        }
    }

    public class SketchPlane : Element
    {
        private SketchPlane(Plane plane) : base("Sketch plane") { Plane = plane; }
        public Plane Plane { get; }
        public static SketchPlane Create(Document document, Plane plane) => document.Add(new SketchPlane(plane));
    }

    public enum ViewFamily { Invalid, ThreeDimensional, FloorPlan }
    public class ViewFamilyType : ElementType { public ViewFamilyType(string name, ViewFamily family) : base(name) { ViewFamily = family; } public ViewFamily ViewFamily { get; } }

    public enum ViewType { Undefined, FloorPlan, CeilingPlan, Elevation, ThreeD, Schedule, DrawingSheet, Section }
    public enum ViewDuplicateOption { Duplicate, WithDetailing, AsDependent }
    public enum ViewDetailLevel { Undefined, Coarse, Medium, Fine }
    public enum PartsVisibility { Unset = -1, ShowPartsOnly, ShowOriginalOnly, ShowPartsAndOriginal }

    public class View : Element
    {
        public View(string name, ViewType viewType, Level genLevel = null) : base(name, BuiltInCategory.OST_Views) { ViewType = viewType; GenLevel = genLevel; }
        public ViewType ViewType { get; }
        public Level GenLevel { get; }
        public bool CanBePrinted { get; set; } = true;
        public bool IsTemplate { get; set; }
        public ViewDetailLevel DetailLevel { get; set; } = ViewDetailLevel.Coarse;
        public PartsVisibility PartsVisibility { get; set; } = PartsVisibility.ShowPartsAndOriginal;
        internal HashSet<ElementId> HiddenElements { get; } = new HashSet<ElementId>();
        internal HashSet<ElementId> HiddenCategories { get; } = new HashSet<ElementId>();
        public override bool CanBeHidden(View view) => false;
        public bool GetCategoryHidden(ElementId categoryId) => HiddenCategories.Contains(categoryId);
        public void SetCategoryHidden(ElementId categoryId, bool hide) { if (hide) HiddenCategories.Add(categoryId); else HiddenCategories.Remove(categoryId); }
        public void HideElements(ICollection<ElementId> ids) { foreach (var id in ids) HiddenElements.Add(id); }
        public void UnhideElements(ICollection<ElementId> ids) { foreach (var id in ids) HiddenElements.Remove(id); }

        /// <summary>Whether this view shows a model element: not hidden, nor its category; a plan shows its level only.</summary>
        internal bool Shows(Element e)
        {
            if (e is View || e is ElementType || e.Category == null || e.Category.CategoryType != CategoryType.Model) return false;
            if (HiddenElements.Contains(e.Id) || HiddenCategories.Contains(e.Category.Id)) return false;
            if (e.Category.Id.IntegerValue == (int)BuiltInCategory.OST_Mass && HiddenCategories.Contains(e.Category.Id) && Document.MassDisplayTemporaryOverride == MassDisplayTemporaryOverrideType.NoOverride) return false;
            if (e is Part && PartsVisibility == PartsVisibility.ShowOriginalOnly) return false;
            return ViewType != ViewType.FloorPlan || GenLevel == null || e.LevelId == GenLevel.Id || e.LevelId == ElementId.InvalidElementId;
        }

        public ElementId Duplicate(ViewDuplicateOption option)
        {
            // The option is ignored, so no detailing is copied and no dependent view is made.
            // Every copy is named with " Copy 1", so duplicating the same view twice gives two
            // views of one name, which Revit does not allow.
            var copy = Copy(Name + " Copy 1");
            copy.HiddenElements.UnionWith(HiddenElements);
            copy.HiddenCategories.UnionWith(HiddenCategories);
            copy.DetailLevel = DetailLevel;
            copy.PartsVisibility = PartsVisibility;
            return Document.Add(copy).Id;
        }

        protected virtual View Copy(string name) => new View(name, ViewType, GenLevel);
    }

    public class ViewOrientation3D
    {
        public ViewOrientation3D(XYZ eyePosition, XYZ upDirection, XYZ forwardDirection) { EyePosition = eyePosition; UpDirection = upDirection; ForwardDirection = forwardDirection; }
        public XYZ EyePosition { get; }
        public XYZ UpDirection { get; }
        public XYZ ForwardDirection { get; }
    }

    public class View3D : View
    {
        private ViewOrientation3D orientation;
        public View3D(string name, ViewOrientation3D orientation = null) : base(name, ViewType.ThreeD) { this.orientation = orientation; }
        public ViewOrientation3D GetOrientation() => orientation;
        public void SetOrientation(ViewOrientation3D orientation) => this.orientation = orientation;
        protected override View Copy(string name) => new View3D(name, orientation);

        public static View3D CreateIsometric(Document document, ElementId viewFamilyTypeId)
        {
            if (!(document.GetElement(viewFamilyTypeId) is ViewFamilyType type) || type.ViewFamily != ViewFamily.ThreeDimensional)
                throw new Autodesk.Revit.Exceptions.ArgumentException("viewFamilyTypeId is not a 3D view family type.");
            return document.Add(new View3D("{3D}", new ViewOrientation3D(new XYZ(-100, -100, 100), new XYZ(0.408, 0.408, 0.816), new XYZ(0.577, 0.577, -0.577))));
        }
    }
}

namespace Autodesk.Revit.DB.Architecture
{
    public class Room : Autodesk.Revit.DB.SpatialElement
    {
        public Room(string name, Autodesk.Revit.DB.Level level, Autodesk.Revit.DB.BoundingBoxXYZ box) : base(name, level, box) { }
    }
}

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public class Field { internal Field(string name, Type type) { FieldName = name; ValueType = type; } public string FieldName { get; } public Type ValueType { get; } }

    public class Schema
    {
        private static readonly Dictionary<Guid, Schema> schemas = new Dictionary<Guid, Schema>();
        internal Schema(Guid guid, string name, List<Field> fields) { GUID = guid; SchemaName = name; Fields = fields; schemas[guid] = this; }
        public Guid GUID { get; }
        public string SchemaName { get; }
        internal List<Field> Fields { get; }
        public Field GetField(string name) => Fields.FirstOrDefault(f => f.FieldName == name);
        public static Schema Lookup(Guid guid) { Schema s; return schemas.TryGetValue(guid, out s) ? s : null; }
    }

    public class SchemaBuilder
    {
        private readonly Guid guid;
        private readonly List<Field> fields = new List<Field>();
        private string name;
        public SchemaBuilder(Guid guid) { this.guid = guid; }
        public SchemaBuilder SetSchemaName(string name) { this.name = name; return this; }
        /// <summary>
        /// Access levels are ignored, so any caller may read and write an entity of this schema.
        /// Revit enforces them.
        /// </summary>
        public SchemaBuilder SetReadAccessLevel(AccessLevel level) => this;
        public SchemaBuilder SetWriteAccessLevel(AccessLevel level) => this;
        public FieldBuilder AddSimpleField(string fieldName, Type fieldType) { fields.Add(new Field(fieldName, fieldType)); return new FieldBuilder(); }
        public Schema Finish()
        {
            if (Schema.Lookup(guid) != null) throw new Autodesk.Revit.Exceptions.InvalidOperationException("A schema with this GUID exists.");
            return new Schema(guid, name, fields);
        }
    }

    public class FieldBuilder { public FieldBuilder SetDocumentation(string text) => this; }
    public enum AccessLevel { Public, Vendor, Application }

    public class Entity
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public Entity() { }
        public Entity(Schema schema) { Schema = schema; }
        public Schema Schema { get; }
        public bool IsValid() => Schema != null;
        public void Set<T>(string fieldName, T value)
        {
            var field = Schema.GetField(fieldName);
            if (field == null || field.ValueType != typeof(T)) throw new Autodesk.Revit.Exceptions.ArgumentException("No field " + fieldName + " of type " + typeof(T).Name);
            values[fieldName] = value;
        }
        public T Get<T>(string fieldName)
        {
            if (Schema?.GetField(fieldName) == null) throw new Autodesk.Revit.Exceptions.ArgumentException("No field " + fieldName);
            object v;
            return values.TryGetValue(fieldName, out v) ? (T)v : default(T);
        }
    }
}
