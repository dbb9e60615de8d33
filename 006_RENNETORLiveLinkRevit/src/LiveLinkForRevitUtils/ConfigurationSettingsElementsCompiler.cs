using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using RENNETOR.LiveLink.Revit.Interfaces;

namespace LiveLinkForRevitUtils
{
    /// <summary>
    /// Turns a configuration's selections into the document's elements to synchronize: the rooms
    /// on the selected levels with their bounding elements, and the selected elements of the
    /// selected categories, full or as bounding boxes, with the selections to create.
    /// </summary>
    public class ConfigurationSettingsElementsCompiler : IConfigurationSettingsElementsCompiler
    {
        private readonly Document document;

        public ConfigurationSettingsElementsCompiler(Document document)
        {
            this.document = document;
        }

        public bool ContainsElementsForSynchronization => NonSimplifiedElements.Any() || SimplifiedElements.Any() || BoundingBoxSimplifiedElements.Any();

        public ISpatialElementsBoundaryAdjacency SpatialElementsBoundaryAdjacency { get; private set; }

        public List<string> SpatialElementsIds { get; set; } = new List<string>();

        /// <summary>Elements exported with their own geometry.</summary>
        public List<ElementId> NonSimplifiedElements { get; } = new List<ElementId>();

        /// <summary>Elements exported as the union of their symbol's solids.</summary>
        public List<ElementId> SimplifiedElements { get; } = new List<ElementId>();

        /// <summary>Elements exported as their bounding box.</summary>
        public List<ElementId> BoundingBoxSimplifiedElements { get; } = new List<ElementId>();

        public List<string> CreateElementSelections { get; } = new List<string>();

        public IMassSynchronization MassSynchronization { get; set; }

        public IViewSynchronization ViewSynchronization { get; set; }

        public void AddRooms(List<string> selectedRooms, List<int> selectedLevels)
        {
            var rooms = selectedRooms.Select(id => document.GetElement(id)).OfType<SpatialElement>()
                .Where(r => selectedLevels.Contains(r.LevelId.IntegerValue)).ToList();
            SpatialElementsIds = rooms.Select(r => r.UniqueId).ToList();
            SpatialElementsBoundaryAdjacency = new SpatialElementsBoundaryAdjacency(document, rooms);
        }

        public void AddElements(List<string> SelectedElements, List<int> SelectedCategories, List<Tuple<string, DetailLevel>> SelectedElementDetails,
            List<string> createElementSelections, List<int> createCategorySelections)
        {
            foreach (var element in SelectedElements.Select(id => document.GetElement(id)).Where(e => e?.Category != null))
            {
                int category = element.Category.Id.IntegerValue;
                if (!SelectedCategories.Contains(category))
                {
                    continue;
                }

                var detail = SelectedElementDetails.FirstOrDefault(d => d.Item1 == element.UniqueId);
                (detail != null && detail.Item2 == DetailLevel.BoundingBox ? BoundingBoxSimplifiedElements : NonSimplifiedElements).Add(element.Id);
                if (createElementSelections.Contains(element.UniqueId) || createCategorySelections.Contains(category))
                {
                    CreateElementSelections.Add(element.UniqueId);
                }
            }
        }
    }
}
