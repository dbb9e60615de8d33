/*
 * A typed list of Init entities with no members beyond its base class.
 */
namespace VelteLix {
	public class InitListImpl : GenericModelEntityListImpl<Init>, InitList {
		internal InitListImpl(int ModelID, int ObjectID, int[] ObjectLocation)
			: base(ModelID, ObjectID, ObjectLocation) {
		}

	}

}
