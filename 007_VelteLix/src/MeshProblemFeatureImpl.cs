/*
 * Types an engine object as MeshProblemFeature, reusing every forwarded call of MeshFeatureImpl.
 */
using VelteLix.Engine;

namespace VelteLix
{
	public class MeshProblemFeatureImpl : MeshFeatureImpl, MeshProblemFeature
	{
	
		internal MeshProblemFeatureImpl(int ModelID, int ObjectID, int[] ObjectLocation) 
			: base(ModelID, ObjectID, ObjectLocation)
		{
		}
	}
}
