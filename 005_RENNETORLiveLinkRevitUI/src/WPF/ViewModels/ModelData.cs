using System;
using System.Collections.Generic;
using LiveLinkForRevitUtils;
using RENNETOR.LiveLink.Revit.Interfaces;

namespace RENNETOR.LiveLink.Revit.WPF.ViewModels
{
    /// <summary>What the dialog knows of the model: rooms by level, the elements in the rooms by category, masses and views.</summary>
    public class ModelData
    {
        public ModelData(List<SpatialElementItem> rooms, List<LevelInfo> levels, Dictionary<string, List<IElementInfo>> elements, Dictionary<int, CategoryInfo> categories)
        {
            Rooms = rooms;
            Levels = levels;
            Elements = elements;
            Categories = categories;
        }

        public List<SpatialElementItem> Rooms { get; }

        public List<LevelInfo> Levels { get; }

        public Dictionary<string, List<IElementInfo>> Elements { get; }

        public Dictionary<int, CategoryInfo> Categories { get; }

        public IMassUtils MassUtils { get; set; }

        /// <summary>Unique id and name of each printable 3D view.</summary>
        public List<Tuple<string, string>> ThreeDimensionalViews { get; set; } = new List<Tuple<string, string>>();

        /// <summary>Unique id and name of each floor plan.</summary>
        public List<Tuple<string, string>> LevelViews { get; set; } = new List<Tuple<string, string>>();
    }
}
