/*
 * Adds reading and writing of a mesh tag to HideGeomImpl. Both use the engine method "mesh", and
 * the overload is chosen by whether a PLString argument is sent.
 */
using System;

using VelteLix.Engine;


namespace VelteLix {
	public class HideMeshImpl : HideGeomImpl, HideMesh {
		internal HideMeshImpl(int ModelID, int ObjectID, int[] ObjectLocation)
			: base(ModelID, ObjectID, ObjectLocation) {
		}

		public String mesh() {
			return (String)APIEngine.RunMethod(this, "mesh", new object[] { });
		}

		public HideMesh mesh(String tag) {
			return (HideMesh)APIEngine.RunMethod(this, "mesh", new object[] { (int)APIConstants.PLString, tag });
		}

	}

}
