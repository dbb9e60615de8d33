/*
 * Holds one spatial element's unique id and the elements that bound it. Each is keyed by its
 * unique id, with a boundary-type name as the value.
 */
using System.Collections.Generic;
using RENNETOR.LiveLink.Revit.Interfaces;

namespace LiveLinkForRevitUtils.ElementSelection
{
    public class SpatialElementAdjacentsBoundaryInfo : ISpatialElementAdjacentsBoundaryInfo
    {
        public SpatialElementAdjacentsBoundaryInfo(string spatialElementUniqueId)
        {
            SpatialElementUniqueId = spatialElementUniqueId;
        }

        public string SpatialElementUniqueId { get; }

        /// <summary>
        /// Adding a key a second time keeps the last value.
        /// </summary>
        public IDictionary<string, string> AdjacentElements { get; } = new Dictionary<string, string>();
    }
}
