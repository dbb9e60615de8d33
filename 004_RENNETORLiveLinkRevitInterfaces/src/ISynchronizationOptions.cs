/*
 * Synchronization switches: the ExportEnergyAnalys and ExportMapping flags and MappingOutput are
 * read-only, while the mullion, shading surface, curtain system, material and element type flags
 * and the list of parameter groups to include can be set.
 */
using System.Collections.Generic;

namespace RENNETOR.LiveLink.Revit.Interfaces
{
	public interface ISynchronizationOptions
	{
		bool ExportEnergyAnalys { get; }
		bool ExportMapping { get; }
		string MappingOutput { get; }

		bool ExportMullions { get; set; }
		bool IncludeShadingSurfaces { get; set; }
		bool SimplyCurtainSystems { get; set; }
		bool SynchronizeMaterialSelections { get; set; }
		bool SynchronizeElementTypeSelections { get; set; }

		List<string> ParameterGroupsToInclude { get; set; }
	}
}
