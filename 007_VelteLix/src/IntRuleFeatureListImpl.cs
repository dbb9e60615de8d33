/*
 * A typed list of IntRuleFeature entities; all of its behaviour comes from
 * GenericModelEntityListImpl.
 */
namespace VelteLix {
	public class IntRuleFeatureListImpl : GenericModelEntityListImpl<IntRuleFeature>, IntRuleFeatureList {
		internal IntRuleFeatureListImpl(int ModelID, int ObjectID, int[] ObjectLocation)
			: base(ModelID, ObjectID, ObjectLocation) {
		}

	}

}
