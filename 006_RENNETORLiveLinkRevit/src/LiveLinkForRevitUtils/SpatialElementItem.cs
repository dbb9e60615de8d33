/*
 * Describes a room or space for display by its name, ids and level. Every value is fixed at
 * construction except Level.
 */
using RENNETOR.LiveLink.Revit.Interfaces;

namespace LiveLinkForRevitUtils
{
    /// <summary>A room or space as the synchronization dialog lists it.</summary>
    public class SpatialElementItem : ISpatialElementItem
    {
        public SpatialElementItem(string name, string uniqueId, int elementId, int level, string levelName, string levelUniqueId)
        {
            Name = name;
            UniqueId = uniqueId;
            ElementId = elementId;
            Level = level;
            LevelName = levelName;
            LevelUniqueId = levelUniqueId;
        }

        public string Name { get; }

        public string UniqueId { get; }

        public int ElementId { get; }

        /// <summary>
        /// Changing Level later leaves LevelName and LevelUniqueId as they were first set.
        /// </summary>
        public int Level { get; set; }

        public string LevelName { get; }

        public string LevelUniqueId { get; }

        /// <summary>
        /// Returns the name, so a list control that displays items through ToString shows the room
        /// name.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
