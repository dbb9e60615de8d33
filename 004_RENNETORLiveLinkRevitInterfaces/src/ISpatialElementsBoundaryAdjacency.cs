/*
 * Exposes a read-only getter for a list of adjacent boundary info entries.
 */
using System.Collections.Generic;

namespace RENNETOR.LiveLink.Revit.Interfaces
{
	public interface ISpatialElementsBoundaryAdjacency
	{
		List<ISpatialElementAdjacentsBoundaryInfo> SpatialElementAdjacentsBoundaryInfos { get; }
	}
}
