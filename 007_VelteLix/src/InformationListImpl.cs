/*
 * A typed list of Information entities; all of its behaviour comes from
 * GenericModelEntityListImpl.
 */
namespace VelteLix {
	public class InformationListImpl : GenericModelEntityListImpl<Information>, InformationList {
		internal InformationListImpl(int ModelID, int ObjectID, int[] ObjectLocation)
			: base(ModelID, ObjectID, ObjectLocation) {
		}

	}

}
