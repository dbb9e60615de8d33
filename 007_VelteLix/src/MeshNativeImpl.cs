/*
 * Types an engine object as MeshNative; all behaviour comes from GeomInfoBaseImpl.
 */
using VelteLix.Engine;

namespace VelteLix
{
	public class MeshNativeImpl : GeomInfoBaseImpl, MeshNative
	{
	
		internal MeshNativeImpl(int ModelID, int ObjectID, int[] ObjectLocation) 
			: base(ModelID, ObjectID, ObjectLocation)
		{
		}
	}
}
