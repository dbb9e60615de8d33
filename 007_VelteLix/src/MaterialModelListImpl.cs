/*
 * Asks the engine to create a MaterialModel from a tag and a description, sent in that order as
 * two PLString pairs.
 */
using System;

using VelteLix.Engine;


namespace VelteLix {
	public class MaterialModelListImpl : ModelEntityListImpl<MaterialModel>, MaterialModelList {
		internal MaterialModelListImpl(int ModelID, int ObjectID, int[] ObjectLocation)
			: base(ModelID, ObjectID, ObjectLocation) {
		}

		public MaterialModel create(String tag, String descr) {
			return (MaterialModel)APIEngine.RunMethod(this, "create", new object[] { (int)APIConstants.PLString, tag, (int)APIConstants.PLString, descr });
		}

	}

}
