/*
 * Types an engine list as MeshProblemFeatureList, inheriting create and move from
 * MeshFeatureListImpl.
 */
using VelteLix.Engine;

namespace VelteLix
{
	public class MeshProblemFeatureListImpl : MeshFeatureListImpl, MeshProblemFeatureList
	{
	
		internal MeshProblemFeatureListImpl(int ModelID, int ObjectID, int[] ObjectLocation) 
			: base(ModelID, ObjectID, ObjectLocation)
		{
		}

	}
}
