/*
 * Asks the engine to create a tagged HideGeom, sending the tag as a PLString pair and casting the
 * reply to HideGeom.
 */
using System;

using VelteLix.Engine;


namespace VelteLix {
	public class HideGeomListImpl : ModelEntityListImpl<HideGeom>, HideGeomList {
		internal HideGeomListImpl(int ModelID, int ObjectID, int[] ObjectLocation)
			: base(ModelID, ObjectID, ObjectLocation) {
		}

		public HideGeom create(String tag) {
			return (HideGeom)APIEngine.RunMethod(this, "create", new object[] { (int)APIConstants.PLString, tag });
		}

	}

}
