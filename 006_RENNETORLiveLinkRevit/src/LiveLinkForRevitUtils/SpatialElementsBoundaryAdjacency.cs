/*
 * Computes once, at construction, which walls, curtain walls, floors, roofs and ceilings overlap
 * each given spatial element's extent, and keeps one record per spatial element. Queries flatten
 * these records, filter them by type name, remove duplicates and resolve unique ids back to ids
 * through the document. Touches is the overlap test that the room and view helpers also use.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LiveLinkForRevitUtils.AssocHandling;
using LiveLinkForRevitUtils.ElementSelection;
using RENNETOR.LiveLink.Revit.Interfaces;

namespace LiveLinkForRevitUtils
{
    public enum SpatialBoundaryType
    {
        Walls,
        CurtainWalls,
        Floors,
        Roofs,
        Ceilings,
    }

    /// <summary>
    /// The walls, curtain walls, floors, roofs and ceilings that bound each spatial element: those
    /// whose extent touches the element's.
    /// </summary>
    public class SpatialElementsBoundaryAdjacency : ISpatialElementsBoundaryAdjacency
    {
        private readonly Document document;

        public SpatialElementsBoundaryAdjacency(Document document, IEnumerable<SpatialElement> spatialElements)
        {
            this.document = document;
            // All non-type elements are scanned once, keeping those that have a Box and a boundary
            // type, so every spatial element is compared with the same candidate list.
            var candidates = new FilteredElementCollector(document).WhereElementIsNotElementType()
                .Where(e => e.Box != null && GetBoundaryType(e) != null).ToList();
            foreach (var spatialElement in spatialElements)
            {
                var info = new SpatialElementAdjacentsBoundaryInfo(spatialElement.UniqueId);
                foreach (var candidate in candidates.Where(c => Touches(c.Box, spatialElement.Box)))
                {
                    // The value is the enum name, such as Walls, which
                    // GetAllAdjacents(SpatialBoundaryType) later compares as text.
                    info.AdjacentElements[candidate.UniqueId] = GetBoundaryType(candidate).ToString();
                }

                SpatialElementAdjacentsBoundaryInfos.Add(info);
            }
        }

        public List<ISpatialElementAdjacentsBoundaryInfo> SpatialElementAdjacentsBoundaryInfos { get; } = new List<ISpatialElementAdjacentsBoundaryInfo>();

        public IEnumerable<ElementId> GetAllAdjacents(SpatialBoundaryType boundaryType)
        {
            return Adjacents(kind => kind == boundaryType.ToString());
        }

        /// <summary>All bounding elements; with includeSpatialElements, the spatial elements too.</summary>
        public IEnumerable<ElementId> GetAllAdjacents(bool includeSpatialElements)
        {
            var adjacents = Adjacents(kind => true);
            if (includeSpatialElements)
            {
                adjacents = adjacents.Concat(SpatialElementAdjacentsBoundaryInfos.Select(i => document.GetElement(i.SpatialElementUniqueId).Id)).ToList();
            }

            return adjacents;
        }

        public IEnumerable<ElementAssocInfo> GetAssocInfos(Document document)
        {
            return GetAllAdjacents(false).Select(id => new ElementAssocInfo(document.GetElement(id))).ToList();
        }

        private List<ElementId> Adjacents(System.Func<string, bool> kind)
        {
            // An element bounding several spatial elements appears once. Unique ids that no longer
            // resolve in the document are skipped.
            return SpatialElementAdjacentsBoundaryInfos.SelectMany(i => i.AdjacentElements).Where(a => kind(a.Value))
                .Select(a => a.Key).Distinct().Select(id => document.GetElement(id)).Where(e => e != null).Select(e => e.Id).ToList();
        }

        private static SpatialBoundaryType? GetBoundaryType(Element element)
        {
            if (element is Wall wall)
            {
                // Walls are checked before categories, so a wall with a curtain grid is always
                // CurtainWalls, never Walls.
                return wall.CurtainGrid != null ? SpatialBoundaryType.CurtainWalls : SpatialBoundaryType.Walls;
            }

            // Elements without a category map to INVALID and therefore get no boundary type.
            switch (element.Category == null ? BuiltInCategory.INVALID : (BuiltInCategory)element.Category.Id.IntegerValue)
            {
                case BuiltInCategory.OST_Floors: return SpatialBoundaryType.Floors;
                case BuiltInCategory.OST_Roofs: return SpatialBoundaryType.Roofs;
                case BuiltInCategory.OST_Ceilings: return SpatialBoundaryType.Ceilings;
                default: return null;
            }
        }

        internal static bool Touches(BoundingBoxXYZ a, BoundingBoxXYZ b)
        {
            const double tolerance = 1e-6;
            // Tests closed-interval overlap on each axis, widened by 1e-6, so boxes that only
            // share a face still touch. Example: a.Max.X 5 and b.Min.X 5 overlap on X, and b.Min.X
            // 5.0000005 still does, but 5.1 does not.
            return a.Min.X <= b.Max.X + tolerance && b.Min.X <= a.Max.X + tolerance && a.Min.Y <= b.Max.Y + tolerance
                && b.Min.Y <= a.Max.Y + tolerance && a.Min.Z <= b.Max.Z + tolerance && b.Min.Z <= a.Max.Z + tolerance;
        }
    }
}
