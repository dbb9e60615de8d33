/*
 * Gives engine objects the MeshExport type; all behaviour is inherited from PropFeatureImpl.
 */
using VelteLix.Engine;

namespace VelteLix
{
	public class MeshExportImpl : PropFeatureImpl, MeshExport
	{
	
		internal MeshExportImpl(int ModelID, int ObjectID, int[] ObjectLocation) 
			: base(ModelID, ObjectID, ObjectLocation)
		{
		}
	}
}
