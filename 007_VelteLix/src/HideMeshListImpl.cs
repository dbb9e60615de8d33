/*
 * Asks the engine to create a tagged HideMesh, sending the tag as a PLString pair and casting the
 * reply to HideMesh.
 */
using System;

using VelteLix.Engine;


namespace VelteLix {
	public class HideMeshListImpl : ModelEntityListImpl<HideMesh>, HideMeshList {
		internal HideMeshListImpl(int ModelID, int ObjectID, int[] ObjectLocation)
			: base(ModelID, ObjectID, ObjectLocation) {
		}

		public HideMesh create(String tag) {
			return (HideMesh)APIEngine.RunMethod(this, "create", new object[] { (int)APIConstants.PLString, tag });
		}

	}

}
