/*
 * Builds the association data that links each face of a Revit element's solids to a numeric label,
 * and writes and restores that data. The constructor derives a cleaned-up type name and walks the
 * element's geometry, recursing into symbol geometry through MapSymbolGeometry. It passes each
 * solid to MapSolid, which turns every face that has a reference into a FaceAssocInfo and groups
 * them into one BodyAssocInfo per solid. The bodies are then grouped by the key prefix read from
 * their first face's stable representation. UpdateOldLabels copies earlier labels back from XML
 * whose ElementAssocInfo entries have the layout ToXml writes, and AddFaceAssocMapping writes new
 * and old labels as text. UnionSymbolGeometry separately merges symbol solids into one solid, and
 * a static counter shared by all instances numbers each instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;

using Autodesk.Revit.DB;

using RENNETOR.LiveLink.Revit.Interfaces;
using LiveLinkForRevitUtils;

namespace LiveLinkForRevitUtils.AssocHandling
{
    /// <summary>
    /// Object containing all necessary association information for an Element(wall, floor etc) in a Revit model
    /// </summary>
    public class ElementAssocInfo : IElementAssocInfo
    {
        public string UniqueId { get; set; }
        /// <summary>
        /// Shared by every instance of this class and its subclasses and incremented once per
        /// construction, so each InstanceID in a run gets the next number.
        /// </summary>
        protected static int InstanceIdCounter;
        /// <summary>
        /// Starts as UniqueId plus ":" and is overwritten in the constructor with the prefix of the
        /// last body that has faces; it is unchanged when no body has faces.
        /// </summary>
        public string KeyPrefix;
        /// <summary>
        /// Maps each distinct key prefix to the bodies whose first face carries it;
        /// AddFaceAssocMapping only uses it when it holds two or more prefixes.
        /// </summary>
        public Dictionary<string, List<BodyAssocInfo>> KeyPrefixes { get; set; }
        /// <summary>
        /// Counts solids as they are found, before MapSolid runs on them, so MapSolid sees the
        /// count so far (1 for the first solid) and not the final total.
        /// </summary>
        public int NumberOfSolids { get; set; }
        /// <summary>
        /// One entry per solid that reaches the end of MapSolid with faces, in geometry traversal
        /// order.
        /// </summary>
        public List<BodyAssocInfo> BodyAssocInfos = new List<BodyAssocInfo>();
        #region Variables
        /// <summary>
        /// Options that allow to retrieve further geometry information from each of the selected elements
        /// </summary>
        protected Options options;

        /// <summary>
        /// Options that allow to retrieve further geometry information from each of the selected elements - default
        /// </summary>
        protected static Options defaultOptions;

        /// <summary>
        /// Id of the selected element
        /// </summary>
        public ElementId ElementId { get; private set; }

        /// <summary>
        /// Generated id of this instance
        /// </summary>
        public string InstanceID { get; private set; }

        /// <summary>
        /// Name of the family that is responsible to describe the geometry for the selected element
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// List of Revit Faces for further export
        /// </summary>
        public List<Face> Faces { get; set; }

        /// <summary>
        /// List of Revit Edges for further export
        /// </summary>
        protected List<Edge> Edges { get; set; }

        /// <summary>
        /// Materials assigned to the individual faces of the element
        /// </summary>
        public Dictionary<Face, ElementId> FaceMaterials { get; set; }

        /// <summary>
        /// List containing all materials assigned to the element
        /// </summary>
        public List<ElementId> MateraialIds { get; set; }

        /// <summary>
        /// The class of the element in Revit
        /// </summary>
        public Tuple<ElementId, string> ElementType { get; set; }

        /// <summary>
        /// Whether the element has symbol geometry
        /// </summary>
        public bool IsSymbolGeoemtetry { get; set; }

        /// <summary>
        /// Stays null until UnionSymbolGeometry finds symbol solids to merge.
        /// </summary>
        public Solid UnionedSymbolGeometry { get; set; }

        public bool IsSimplified { get; set; }

        #endregion
        #region Constructor

        /// <summary>
        /// All association data is computed here from the element's current geometry; name
        /// overrides element.Name and viewOptions overrides the shared default options.
        /// </summary>
        public ElementAssocInfo(Element element, string name=null, Options viewOptions = null)
        {
            #region Init
            this.UniqueId = element.UniqueId;
            this.KeyPrefix = this.UniqueId + ":";
            // With the counter at 0 this gives "AAA0", and the next instance gets "AAA1".
            this.InstanceID = "AAA" + InstanceIdCounter++;
            this.ElementId = element.Id;

            if (name != null)
            {
                this.Name = name;
            }
            else
            {
                this.Name = element.Name;
            }
            this.Faces = new List<Face>();
            this.Edges = new List<Edge>();
            this.MateraialIds = new List<ElementId>();
            this.FaceMaterials = new Dictionary<Face, ElementId>();
            this.ElementType = null;
            #endregion

            #region check provide view options and use them
            if (viewOptions != null)
            {
                options = viewOptions;
            }
            else
            {
                // The default options are created once and then shared by all later instances.
                // ComputeReferences must be true because faces only carry a Reference with it, and
                // MapSolid needs that reference to build stable representations and assign labels.
                if (defaultOptions == null)
                {
                    defaultOptions = new Options(); // create a options
                    defaultOptions.ComputeReferences = true; // set options to compute geometry references
                    defaultOptions.DetailLevel = ViewDetailLevel.Medium; // set detail level to medium
                }
                options = defaultOptions;
            }
            #endregion

            #region Compute Element Type information
            #region defaults (modified in the below statements)
            
            // Type resolution runs in order: family instance, import instance, then a fallback
            // used only while the name is still blank, and finally a category prefix.
            string type = string.Empty;
            ElementId typeId = ElementId.InvalidElementId;
            #endregion
            if(element is FamilyInstance)
            {
                var fInstance = element as FamilyInstance;
                // For example, family "Desk" with element name "Large" gives "Desk: Large"; the id
                // stored is the instance's own id, not its type's.
                type = string.Format("{0}: {1}", fInstance.Symbol.FamilyName, element.Name);
                typeId = element.Id;
            }
            if (element is ImportInstance)
            {
                var lInstance = element as ImportInstance;
                // If the import has no symbol name parameter, type stays empty and the fallback
                // below fills it.
                var nameParam = lInstance.get_Parameter(BuiltInParameter.IMPORT_SYMBOL_NAME);

                if(nameParam!=null)
                {
                    var typeName = nameParam.AsValueString();
                    type = typeName;
                }
            }
            if (string.IsNullOrWhiteSpace(type))
            {
                if (element.GetTypeId() != ElementId.InvalidElementId)
                {
                    // Uses the type element's name, which walls replace with their wall type
                    // family name plus the element name.
                    type = element.Document.GetElement(element.GetTypeId()).Name;

                    if (element is Wall)
                    {
                       var wall = element as Wall;
                        type = string.Format("{0}: {1}", wall.WallType.FamilyName, element.Name);

                    }
                    typeId = element.GetTypeId();
                }
                else
                {
                    // Elements without a type use their own name and id.
                    type = element.Name;
                    typeId = element.Id;
                }

                // For a part with exactly one source element, this replaces the name found above
                // with "PartName:SourceName" plus ":MaterialName" when the part's first material
                // has a non-blank name.
                if (element is Part)
                {
                    var part = element as Part;
                    var sourceIds = part.GetSourceElementIds();

                    // Only support part coming from one original element (this may not be supported)
                    if (sourceIds.Count == 1)
                    {
                        var sourceElement = element.Document.GetElement(sourceIds.First().HostElementId);
                        var materialIds = part.GetMaterialIds(false);
                        string materialName=null;
                        if (materialIds.Count >= 1)
                        {
                            var material = element.Document.GetElement(materialIds.FirstOrDefault()) as Material;
                            materialName = material.Name;


                        }
                        type = string.Format("{0}:{1}{2}", element.Name, sourceElement.Name, !string.IsNullOrWhiteSpace(materialName)?(":" + materialName):"");
                        typeId = element.Id;

                    }
                }

            }
            // Prefixes the category. For example, "Walls" with "Basic Wall: Generic 200" gives
            // "Walls: Basic Wall: Generic 200", which the next line turns into
            // "Walls:BasicWall:Generic200". Any slash in the name becomes a hyphen.
            if (element.Category != null)
            {
                type = string.Format("{0}: {1}", element.Category.Name, type);
            }
            this.ElementType = new Tuple<ElementId, string>(typeId, type.Replace(" ", "").Replace("/","-"));
            #endregion

            #region Symbol geometry
            // Only the top level of the geometry is walked here; nested instances are reached
            // through MapSymbolGeometry.
            GeometryElement geomElem = element.get_Geometry(options);
            MateraialIds.AddRange(element.GetMaterialIds(false));

            NumberOfSolids = 0;
            foreach (GeometryObject geomObj in geomElem)
            {
                var solid = geomObj as Solid;

                if (solid != null)
                {
                    // a solid is empty if it does not have any faces
                    if (solid != null)
                    {
                        // Solids without faces are skipped before counting, so they never add to
                        // NumberOfSolids or BodyAssocInfos.
                        if (solid.Faces == null || solid.Faces.Size == 0)
                        {
                            continue;
                        }

                        NumberOfSolids++;
                        MapSolid(element, solid);
                    }
                }
                var geometryInstance = geomObj as GeometryInstance;
                if (geometryInstance != null)
                {
                    // Only instances whose symbol geometry has at least one object are mapped, and
                    // finding one marks the element as having symbol geometry.
                    if (geometryInstance != null && geometryInstance.SymbolGeometry != null &&
                        geometryInstance.SymbolGeometry.Count() > 0)
                    {
                        // assumption: a non-empty geometry element does not contain a geometryInstance without at least one child object
                        IsSymbolGeoemtetry = true;
                        MapSymbolGeometry(element, geometryInstance);

                    }
                }
            }
            #region determine keyprefixes
            // Each prefix is the first face's stable representation with that face's FaceId
            // followed by ":SURFACE" removed. Bodies with no face infos are left out of
            // KeyPrefixes.
            var keyPrefixes = new Dictionary<string, List<BodyAssocInfo>>();

            foreach (var bodyAssocInfo in BodyAssocInfos)
            {
                if (bodyAssocInfo.FaceAssocInfos.Any())
                {
                    KeyPrefix = bodyAssocInfo.FaceAssocInfos[0].StableRepresentation.Replace(bodyAssocInfo.FaceAssocInfos[0].FaceId + ":SURFACE","");
                    if (!keyPrefixes.ContainsKey(KeyPrefix))
                    {
                        keyPrefixes[KeyPrefix]=new List<BodyAssocInfo>();
                    }
                    keyPrefixes[KeyPrefix].Add(bodyAssocInfo);
                }
            }

            KeyPrefixes = keyPrefixes;
            #endregion
            #endregion
        }

        /// <summary>
        /// Walks nested instances depth-first before handling the solids at the same level. Unlike
        /// the top-level loop, it counts faceless solids in NumberOfSolids before MapSolid returns
        /// early for them.
        /// </summary>
        private void MapSymbolGeometry(Element element, GeometryInstance geometryInstance)
        {

            foreach (GeometryObject geomObj in geometryInstance.SymbolGeometry)
            {
                var childInstance = geomObj as GeometryInstance;
                if (childInstance != null)
                {
                    MapSymbolGeometry(element, childInstance);
                }

                var solid = geomObj as Solid;
                if (solid != null)
                {
                    NumberOfSolids++;
                    MapSolid(element, solid);
                }
            }
        }

        public bool HasFaces()
        {
            // Counts face infos, including those created for faces without a reference, not
            // entries in Faces.
            return BodyAssocInfos.SelectMany(bai=>bai.FaceAssocInfos).Any();
        }

        /// <summary>
        /// Returns stable representations for faces that have a Reference and skips the others;
        /// Dictionary.Add throws if the same Face object appears twice in Faces.
        /// </summary>
        public Dictionary<Face, string> GetFaceRepresentations(Document document)
        {
            Dictionary<Face, string> representations = new Dictionary<Face, string>();

            foreach (Face f in this.Faces)
            {
                if (f.Reference != null)
                {
                    representations.Add(f, f.Reference.ConvertToStableRepresentation(document));
                }
            }
            return representations;
        }

        /// <summary>
        /// Works like GetFaceRepresentations but over Edges.
        /// </summary>
        public Dictionary<Edge, string> GetEdgeRepresentations(Document document)
        {
            Dictionary<Edge, string> representations = new Dictionary<Edge, string>();

            foreach (Edge e in this.Edges)
            {
                if (e.Reference != null)
                {
                    representations.Add(e, e.Reference.ConvertToStableRepresentation(document));
                }
            }

            return representations;
        }

        /// <summary>
        /// Re-reads the element's geometry with the same options and keeps the symbol geometry of
        /// the last geometry instance found. Only the solids directly inside it are passed to
        /// DebugUtils.PrintSolid, together with the header text collected in sb.
        /// </summary>
        public void PrintSymbolGeometry(Document document, ILogger logger)
        {

            Element element = document.GetElement(this.ElementId);

            GeometryElement geomElem = element.get_Geometry(options);
            GeometryElement geomSymbol = null;
            var sb = new StringBuilder();
            sb.AppendLine($"Solids in element {element.Name} with UniqueId ={element.UniqueId}");
            foreach (GeometryObject geomObj in geomElem)
            {

                if (geomObj is GeometryInstance)
                {
                    var geometryInstance = geomObj as GeometryInstance;
                    if (geometryInstance.Symbol != null)
                        sb.AppendLine($"geometryInstance.Symbol {geometryInstance.Symbol.Name} with UniqueId ={geometryInstance.Symbol.UniqueId}");
                    if (geometryInstance != null && geometryInstance.SymbolGeometry != null)
                    {
                        geomSymbol = geometryInstance.SymbolGeometry;

                    }

                }

            }

            // If there is no geometry instance, nothing is printed, not even the header.
            if (geomSymbol == null)
                return;
            foreach (GeometryObject obj in geomSymbol)
            {
                if (obj is Solid)
                    DebugUtils.PrintSolid(document,(Solid) obj, sb, logger);
            }
        }

        // iterates over all solids in the symbol geometry (family etc) and unions them
        // if a volume fraction is given, only solids bigger than that fraction of the biggest solid are included
        // solids that fail to union at first are retried once the unioned solid is complete
        public void UnionSymbolGeometry(Document document, double? solidVolumeFractionForInclude=null)
        {
            // Like PrintSymbolGeometry, this uses only the last geometry instance's symbol
            // geometry and only the solids directly inside it; nested instances are ignored.
            Element element = document.GetElement(this.ElementId);

            GeometryElement geomElem = element.get_Geometry(options);
            GeometryElement geomSymbol = null;

            foreach (GeometryObject geomObj in geomElem)
            {

                if (geomObj is GeometryInstance)
                {
                    var geometryInstance = geomObj as GeometryInstance;

                    if (geometryInstance != null && geometryInstance.SymbolGeometry != null)
                    {
                        geomSymbol = geometryInstance.SymbolGeometry;

                    }
                }
            }

            if (geomSymbol == null)
                return;


            Solid unionedSolid = null;
            double? maxVolumeForUnion=null;
            // Solids are counted in both branches because a single solid is used directly without
            // any boolean operation.
            var solidsInGeom = 0;
            if (solidVolumeFractionForInclude != null)
            {
                var volumes = new List<double>();
                foreach (var geometryObject in geomSymbol)
                {
                    var solid = geometryObject as Solid;
                    if (solid != null)
                    {
                        volumes.Add(solid.Volume);
                        solidsInGeom++;
                    }
                }

                var maxVolume = volumes.DefaultIfEmpty(0).Max();
                // For example, volumes 10, 4 and 1 with a fraction of 0.3 give a threshold of 3,
                // so the solids of volume 10 and 4 are unioned and the solid of volume 1 is left
                // out, because the test below is strictly greater.
                maxVolumeForUnion = maxVolume * solidVolumeFractionForInclude.Value;
            }
            else
            {
                foreach (var geometryObject in geomSymbol)
                {
                    var solid = geometryObject as Solid;
                    if (solid != null)
                    {
                        solidsInGeom++;
                    }

                }
            }
            var failedInInnitialUnion = new List<Solid>();
            foreach (var geometryObject in geomSymbol)
            {
                var solid = geometryObject as Solid;
                if (solid != null)
                {
                   
                    if (solid != null)
                    {
                        // With exactly one solid, it is stored and returned at once, whatever the
                        // volume filter says.
                        if (solidsInGeom == 1)
                        {
                            UnionedSymbolGeometry = solid;
                            return;
                        }

                        // only include solids bigger than a certain volume
                       
                        if (solidVolumeFractionForInclude == null || solid.Volume > maxVolumeForUnion.Value)
                        {
                            if (unionedSolid == null)
                            {
                                // Unioning the first solid with itself gives a new solid, so the
                                // later in-place unions change that result and not the solid held
                                // in the symbol geometry.
                                unionedSolid = BooleanOperationsUtils.ExecuteBooleanOperation(solid, solid,
                                 BooleanOperationsType.Union);
                            }
                            
                            else
                            {
                                try
                                {
                                    // Changes unionedSolid in place; a solid that throws is kept
                                    // for a second attempt against the larger result.
                                    BooleanOperationsUtils.ExecuteBooleanOperationModifyingOriginalSolid(
                                   unionedSolid, solid,
                                   BooleanOperationsType.Union);
                                }
                                catch (Exception)
                                {
                                    // We have to wait until the unionedsolid is big enough before combining two solids because of resolution issues
                                    failedInInnitialUnion.Add(solid);
                                }

                                
                            }
                        }
                    }
                   
                }
            }

            // The loop runs over a snapshot because solids that fail again are appended to the
            // list inside the catch; those are not tried a third time. A retry replaces the result
            // only when it is non-null with non-zero volume.
            foreach (var solid in failedInInnitialUnion.ToList())
            {
                try
                {
                    var newUnion = BooleanOperationsUtils.ExecuteBooleanOperation(unionedSolid, solid, BooleanOperationsType.Union);
                    if (newUnion != null && newUnion.Volume!=0)
                        unionedSolid = newUnion;
                }
                catch (Exception)
                {
                    failedInInnitialUnion.Add(solid);
                }
            }
           


            // When every solid was filtered out or failed, the earlier UnionedSymbolGeometry value
            // is kept.
            if (unionedSolid != null)
                UnionedSymbolGeometry = unionedSolid;
            
            
        }

        /// <summary>
        /// Only the face lines are written here; the header from AddAssocMappingHeader is not added
        /// by this call.
        /// </summary>
        public void AddAssocMapping(AssocOutputInfo assocOutputInfo)
        {
            AddFaceAssocMapping(assocOutputInfo.AssociativityMapping);
        }
        /// <summary>
        /// Writes the fixed "Transform: None" line followed by this instance's generated id and
        /// name.
        /// </summary>
        protected void AddAssocMappingHeader(StringBuilder sb)
        {
            sb.AppendLine("Transform: None");
            sb.AppendLine("InstanceID: " + this.InstanceID);
            sb.AppendLine("InstanceName: " + this.Name);
        }
        protected void AddFaceAssocMapping(StringBuilder sb)
        {
            // With two or more prefixes, each prefix gets its own section listing only its bodies.
            // Otherwise a single section uses KeyPrefix with all bodies. Each face line holds the
            // new label, the old label and FaceId, in that order.
            if (KeyPrefixes != null && KeyPrefixes.Count>1)
            {
                foreach (var kvps in KeyPrefixes)
                {
                    sb.AppendLine("KeyPrefix: " + kvps.Key);
                    foreach (var bai in kvps.Value)
                    {
                        foreach (FaceAssocInfo fai in bai.FaceAssocInfos)
                        {
                            sb.AppendLine(string.Format("FaceId: {0}, {1}, {2}", fai.RennetorLabel, fai.OldRennetorLabe,
                                fai.FaceId));
                        }
                    }
                    
                }
            }
            else
            {
                sb.AppendLine("KeyPrefix: " + this.KeyPrefix);
                foreach (var bai in this.BodyAssocInfos)
                {
                    foreach (FaceAssocInfo fai in bai.FaceAssocInfos)
                    {
                        sb.AppendLine(string.Format("FaceId: {0}, {1}, {2}", fai.RennetorLabel, fai.OldRennetorLabe,
                            fai.FaceId));
                    }
                }
                
            }
            
           
           

        }

        #region Matchers for matching to find face labels
        protected static string[] representationSplitting = new[] { ":", " " };
        /// <summary>
        /// Stable representations of faces in family instances carry an INSTANCE segment; for
        /// example, "a:b:INSTANCE:c:7:SURFACE" gives the id "7".
        /// </summary>
        protected static string faceInstanceRepresentationRegexMatcher = @".*\:.*\:INSTANCE\:.*\:(?<id>.*)\:SURFACE.*";
        /// <summary>
        /// Fallback for references without an INSTANCE segment; for example, "a:12:SURFACE" gives
        /// the id "12".
        /// </summary>
        protected static string faceRepresentationRegexMatcher = @".*\:(?<id>.*)\:SURFACE.*";
        #endregion

        // this part is only important for objects with assoc information
        // a new selection deleting recomputing faces will remove this information
        public void UpdateOldLabels(XDocument xmlAssocInformation)
        {
            // Without XML or without bodies there is nothing to match, so labels stay as they are.
            if (xmlAssocInformation == null || this.BodyAssocInfos==null || this.BodyAssocInfos.Count()==0)
                return;

            // The XML must contain an Elements element; if it is missing, FirstOrDefault returns
            // null and the following Descendants call throws.
            var oldElementDescendents = xmlAssocInformation.Descendants("Elements").FirstOrDefault().Descendants("ElementAssocInfo");
            if (oldElementDescendents.Count() > 0)
            {
                // Earlier entries are matched to this element by UniqueId, and every matching
                // entry contributes its faces.
                var oldElements = oldElementDescendents.Where(e=> ((XElement)e.Descendants("UniqueId").FirstOrDefault()).Value == this.UniqueId);
                if (oldElements.Count() > 0)
                {
                    var oldFaces = oldElements.Descendants("Face").ToList();
                    // Old faces are compared against the face infos of all bodies together,
                    // combined through MergeEnumerables.
                    var newAssocInfos = this.BodyAssocInfos.Select(bai=>bai.FaceAssocInfos).MergeEnumerables();

                    foreach (XElement oldFace in oldFaces)
                    {
                        // The first face info with an equal stable representation receives the old
                        // label, and old faces without a match are ignored. int.Parse throws if
                        // the stored label is not an integer.
                        FaceAssocInfo fai = newAssocInfos.Where(g => g.StableRepresentation == (oldFace.Element("StableRepresentation").Value)).FirstOrDefault();

                        if (fai != null)
                            fai.OldRennetorLabe = int.Parse(oldFace.Element("RennetorLabel").Value);
                        
                    }

                }
            }
        }
        /// <summary>
        /// Returns a string representation of this object. This could be used for debugging purposes.
        /// </summary>
        /// <returns></returns>
        public string ToString()
        {
            // NumberOfFaces counts face infos, while the loop below lists Faces, which also holds
            // faces that got no face info, so the two counts can differ.
            var str = string.Format("ElementAssocInfo: Name:{0}, ElementId:{1}, NumberOfFaces:{2}" ,Name, ElementId, BodyAssocInfos.SelectMany(bai=>bai.FaceAssocInfos).Count());

            if (HasFaces())
            {
                var sb = new StringBuilder();
                for (int i = 0; i < this.Faces.Count; i++)
                {
                    sb.AppendLine(string.Format("Face {0} has hash code {1}", i + 1, this.Faces[i].GetHashCode()));
                }
                str = str + sb.ToString();
            }

            return str;
        }

        /// <summary>
        /// UpdateOldLabels reads UniqueId, Face, StableRepresentation and RennetorLabel by these
        /// names, so renaming them stops labels from being restored.
        /// </summary>
        public XElement ToXml()
        {
            // One Body element per BodyAssocInfo, each with its BodyId and a Faces container
            // holding every face's new label, old label and stable representation.
            var result = new XElement("ElementAssocInfo",
                new XAttribute("Name", Name),
                     new XElement("UniqueId", UniqueId),
                     new XElement("KeyPrefix", KeyPrefix)
                     );
            foreach (BodyAssocInfo bai in BodyAssocInfos)
            {
                var bodyName = bai.BodyName;

                var body = new XElement("Body",
               new XElement("BodyId", bodyName),
               new XElement("Faces"));// Add faces in Body below Faces aboue
                // Fetches the Faces container just created so that faces can be appended inside
                // it.
                var faces = body.Descendants("Faces").FirstOrDefault();
                foreach (FaceAssocInfo fai in bai.FaceAssocInfos)
                {
                    faces.Add(new XElement("Face",
                              new XElement("RennetorLabel", fai.RennetorLabel),
                                new XElement("OldRennetorLabel", fai.OldRennetorLabe),
                              new XElement("StableRepresentation", fai.StableRepresentation)));
                }
                result.Add(body);
            }

             
            return result;

        }




        #endregion

        #region methods

        /// <summary>
        /// Creates a FaceAssocInfo for each face in the solid, taking a fresh label from
        /// AssocHandler and a total-order number parsed from the face's stable representation, and
        /// then adds one BodyAssocInfo for the solid. Faces are also collected in Faces and, when
        /// they have a material, in FaceMaterials.
        /// </summary>
        private void MapSolid(Element element, Solid solid)
        {
            // it can still happen that a solid is empty if it does not have any faces
            if (solid.Faces.Size == 0)
            {
                return;
            }
            var labelToKey = new Dictionary<int, int>();
            var newLabels = new List<int>();
            var faceAssocInfos = new List<FaceAssocInfo>();
            foreach (Face face in solid.Faces)
            {
                // Every face is added here, even those later skipped by the break or continue
                // below.
                this.Faces.Add(face);
                //Assigned Materials to each face
                if (face.MaterialElementId != ElementId.InvalidElementId)
                {
                    FaceMaterials.Add(face, face.MaterialElementId);
                }

                // faceId is never changed in this method, so each face info is built with -1 here.
                int faceId = -1;
                int revitFaceID = -1;
                int totalOrder = -1;
                string representation = String.Empty;
                if (face.Reference != null)
                {
                    Document document = element.Document;
                    representation = face.Reference.ConvertToStableRepresentation(document);

                    bool otherSolidsContainFace = false;
                    // When more than one solid has been found, the face's representation is
                    // compared against the faces of bodies already mapped.
                    if (NumberOfSolids > 1)
                    {
                        foreach (var bai in BodyAssocInfos)
                        {
                            var bodyFaceAssocInfos = bai.FaceAssocInfos;
                            if (bodyFaceAssocInfos.Where(fai => fai.StableRepresentation == representation).Any())
                            {
                                otherSolidsContainFace = true;
                                break;
                            }
                        }
                    }
                    if (otherSolidsContainFace)
                    {
                        // A face shared with an earlier body stops the whole loop. The remaining
                        // faces of this solid are dropped, but a body is still added with the
                        // faces collected so far.
                        break;
                    }

                    // Find the pattern e.g. for Application Id: FaceAssocInfo:3f2504e0-4f89-11d3-9a0c-0305e82c3301:0.9614666:SharedLevel/CheckingLevel:INSTANCE::0.504798363877161138:SURFACE
                    var match = Regex.Match(representation, faceInstanceRepresentationRegexMatcher);

                    if (!match.Success)
                    {
                        match = Regex.Match(representation, faceRepresentationRegexMatcher);
                    }
                    // If neither pattern matches, the face gets no face info and no label.
                    if (!match.Groups["id"].Success)
                    {
                        continue;
                    }

                    var totalOrderString = match.Groups["id"].Value;
                    var newTotalOrder = -1;
                    // A non-integer id, such as a decimal value, leaves totalOrder at -1, but the
                    // face is still labelled.
                    var success = int.TryParse(totalOrderString, out newTotalOrder);
                    if (success)
                    {
                        totalOrder = newTotalOrder;

                    }

                    // labelToKey.Add throws if AssocHandler returns a label already used for this
                    // solid.
                    revitFaceID = AssocHandler.GetNewFaceLabelValue();
                    newLabels.Add(revitFaceID);
                    labelToKey.Add(revitFaceID, totalOrder);
                }

                // Faces without a Reference still get a face info, with label -1, an empty
                // representation and total order -1.
                faceAssocInfos.Add(new FaceAssocInfo(revitFaceID, faceId, representation, totalOrder));
            }
            var bodyName = "";
            // The body is named after its smallest non-negative label; for example, labels 15, 16
            // and 17 give "BodyMinFace$15". The name stays empty if no face received a label.
            if (newLabels.Count > 0)
               bodyName = "BodyMinFace$" + newLabels.Where(l => l >= 0).Min();
            BodyAssocInfos.Add(new BodyAssocInfo(bodyName, faceAssocInfos));
        }

        #endregion
    }


    /// <summary>
    /// Passes only the element and name, so instances always use the shared default geometry
    /// options.
    /// </summary>
    public class EnergyDetailAssocInfoBase: ElementAssocInfo
    {
        public EnergyDetailAssocInfoBase(Element element, string name): base(element, name)
        {

        }
    }
}
