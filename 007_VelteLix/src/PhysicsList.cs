/*
 * Movable list of Physics entries. Each create needs a tag and a physIntID string, and optionally
 * a geometry plus default field names as a vector or a matrix.
 */
using System;

namespace VelteLix
{
	
	public interface PhysicsList: ModelEntityList<VelteLix.PhysicsPkg.Physics>, IListMove
	{
		VelteLix.PhysicsPkg.Physics create(String tag, String physIntID);
		VelteLix.PhysicsPkg.Physics create(String tag, String physIntID, String geom);
		VelteLix.PhysicsPkg.Physics create(String tag, String physIntID, String geom, 
								String[] defaultFieldNames);
		VelteLix.PhysicsPkg.Physics create(String tag, String physIntID, String geom, 
								String[][] defaultFieldNames);
	}
}
