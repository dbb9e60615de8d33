/*
 * Pairs rooms with nearby elements: instances whose location point lies inside a room, and
 * windows, stairs or curtain pieces whose Box overlaps a room's. Results map each room's unique id
 * to ElementInfo records naming that room and, for overlaps, one other overlapping room. Long runs
 * report progress through an optional presenter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using RENNETOR.LiveLink.Revit.Interfaces;

namespace LiveLinkForRevitUtils
{
    /// <summary>
    /// Finds spatial elements (rooms) and the elements in them or around them, for the
    /// synchronization dialog. With useCache, the rooms come from the document's CachedData.
    /// </summary>
    public static class SpatialElementUtils
    {
        /// <summary>
        /// Keyed by Document. GetSpatialElements only reads it, so only entries that other code
        /// puts here are reused, and each keeps the rooms that existed when its CachedData was
        /// built.
        /// </summary>
        public static Dictionary<Document, CachedData> Cache { get; } = new Dictionary<Document, CachedData>();

        private static List<SpatialElement> GetSpatialElements(Document document, bool useCache)
        {
            CachedData cached;
            if (useCache && Cache.TryGetValue(document, out cached))
            {
                return cached.SpatialElements;
            }

            // On a miss, or with useCache false, rooms are collected anew and the result is not
            // stored in Cache.
            return new CachedData(document).SpatialElements;
        }

        /// <summary>The rooms that hold the point.</summary>
        public static List<SpatialElement> GetSpatialElementsByXYZ(View3D view, XYZ point, bool useCache)
        {
            // The view only supplies its document. A point inside no room yields an empty list.
            return GetSpatialElements(view.Document, useCache).Where(se => se.IsPointInside(point)).ToList();
        }

        public static List<SpatialElement> GetSpatialElementsByLevel(Document document, Level level, bool useCache)
        {
            return GetSpatialElements(document, useCache).Where(se => se.LevelId == level.Id).ToList();
        }

        public static List<SpatialElement> GetSpatialElementsByUniqueIds(Document document, List<string> uniqueIds, bool useCache)
        {
            // Ids with no matching room are ignored. The result follows document order, not the
            // order of uniqueIds.
            return GetSpatialElements(document, useCache).Where(se => uniqueIds.Contains(se.UniqueId)).ToList();
        }

        /// <summary>Family instances standing in each room, except those of the categories given.</summary>
        public static Dictionary<string, List<IElementInfo>> GetFamilyInstancesContainedInRooms(Document document, List<Room> rooms, List<ElementId> categoryIdsToSkip,
            IProgressPresenter progressPresenter, ILocalization localization)
        {
            // Only instances that are not in a skipped category and whose Location is a
            // LocationPoint qualify, so instances placed any other way never appear in a room.
            var instances = new FilteredElementCollector(document).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>()
                .Where(fi => !categoryIdsToSkip.Contains(fi.Category.Id) && fi.Location is LocationPoint).ToList();
            var result = new Dictionary<string, List<IElementInfo>>();
            for (int i = 0; i < rooms.Count; i++)
            {
                var room = rooms[i];
                // An instance whose point lies in two rooms is listed under both. The from-room
                // and to-room both hold this room's name.
                result[room.UniqueId] = instances.Where(fi => room.IsPointInside(((LocationPoint)fi.Location).Point))
                    .Select(fi => (IElementInfo)new ElementInfo(fi, room.Name, room.Name)).ToList();
                // Progress rises to 1 after the last room. With three rooms it reports about 0.33,
                // 0.67 and 1. An empty room list reports nothing and never divides.
                ReportProgress(progressPresenter, localization, "Collecting_elements", (i + 1.0) / rooms.Count);
            }

            return result;
        }

        public static Dictionary<string, List<IElementInfo>> GetWindowsForRooms(Document document, List<Room> rooms)
        {
            // Windows are matched in GetAdjacent by extent overlap, so any window whose Box
            // touches a room's Box is listed for that room.
            return GetAdjacent(document, rooms.Cast<SpatialElement>(), new FilteredElementCollector(document).OfCategory(BuiltInCategory.OST_Windows).WhereElementIsNotElementType());
        }

        public static Dictionary<string, List<IElementInfo>> GetAdjacentStairs(Document document, List<Room> rooms)
        {
            return GetAdjacent(document, rooms.Cast<SpatialElement>(), new FilteredElementCollector(document).OfCategory(BuiltInCategory.OST_Stairs).WhereElementIsNotElementType());
        }

        /// <summary>Curtain walls bounding the rooms; with includePanels and includeMullions, their panels and mullions too.</summary>
        public static Dictionary<string, List<IElementInfo>> GetAdjacentCurtains(Document document, List<SpatialElement> spatialElements, bool includeWalls, bool includePanels,
            bool includeMullions, IProgressPresenter progressPresenter, ILocalization localization)
        {
            // Walls with a curtain grid count as curtain walls. The three flags choose which of
            // walls, panels and mullions become candidates; with all three false, every room maps
            // to an empty list.
            var walls = new FilteredElementCollector(document).OfClass(typeof(Wall)).Cast<Wall>().Where(w => w.CurtainGrid != null).ToList();
            var curtains = new List<Element>();
            foreach (var wall in walls)
            {
                if (includeWalls) curtains.Add(wall);
                if (includePanels) curtains.AddRange(wall.CurtainGrid.GetPanelIds().Select(document.GetElement));
                if (includeMullions) curtains.AddRange(wall.CurtainGrid.GetMullionIds().Select(document.GetElement));
            }

            var result = GetAdjacent(document, spatialElements, curtains);
            // Progress is reported once, as complete, after all matching is done.
            ReportProgress(progressPresenter, localization, "Collecting_curtain_walls", 1);
            return result;
        }

        private static Dictionary<string, List<IElementInfo>> GetAdjacent(Document document, IEnumerable<SpatialElement> spatialElements, IEnumerable<Element> candidates)
        {
            // Candidates without a Box are dropped once, before the room loop. The list is
            // materialized so the filter is not rerun for every room.
            var elements = candidates.Where(e => e.Box != null).ToList();
            var rooms = spatialElements.ToList();
            var result = new Dictionary<string, List<IElementInfo>>();
            foreach (var room in rooms)
            {
                // Every room gets an entry, even an empty one. Each overlapping element is listed
                // with this room as its from-room.
                result[room.UniqueId] = elements.Where(e => SpatialElementsBoundaryAdjacency.Touches(e.Box, room.Box)).Select(e =>
                {
                    // The to-room is the first other room in list order that the element also
                    // touches, or empty if there is none. Example: a window touching rooms A and B
                    // is listed under A as A to B and under B as B to A. If it also touched C, A's
                    // entry would still read A to B.
                    var other = rooms.FirstOrDefault(r => r != room && SpatialElementsBoundaryAdjacency.Touches(e.Box, r.Box));
                    return (IElementInfo)new ElementInfo(e, room.Name, other != null ? other.Name : string.Empty);
                }).ToList();
            }

            return result;
        }

        private static void ReportProgress(IProgressPresenter progressPresenter, ILocalization localization, string messageKey, double value)
        {
            if (progressPresenter == null)
            {
                return;
            }

            // With no presenter nothing is reported, and without localization the raw key is
            // shown. The text and value are set before the callback runs, so listeners read the
            // new values.
            progressPresenter.ProgressMessage = localization != null ? localization.Localize(messageKey) : messageKey;
            progressPresenter.ProgressValue = value;
            progressPresenter.OnProgressChange?.Invoke();
        }
    }
}
