/*
 * Typed list of FeatureInfo entities that only passes its ids to the generic list base.
 */
using VelteLix.Engine;

namespace VelteLix.PhysicsPkg
{
	public class FeatureInfoListImpl : GenericModelEntityListImpl<FeatureInfo>, FeatureInfoList
	{
		internal FeatureInfoListImpl(int ModelID, int ObjectID, int[] ObjectLocation)
			: base(ModelID, ObjectID, ObjectLocation)
		{
		}




	}

}
