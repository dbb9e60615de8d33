using System.Collections.Generic;

namespace RENNETOR.LiveLink.Revit.Interfaces
{
    public interface ISpatialElementAdjacentsBoundaryInfo
    {
        string SpatialElementUniqueId { get; }

        /// <summary>The elements bounding the spatial element, by unique id and boundary kind name.</summary>
        IDictionary<string, string> AdjacentElements { get; }
    }
}
