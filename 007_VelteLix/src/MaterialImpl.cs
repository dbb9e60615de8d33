/*
 * Forwards a material's queries to the engine: its nested features, information entries, type
 * name, property groups and selection. Each list-returning method has a same-named overload that
 * takes a string tag or name and is cast to a single element. The PLString pair is the only thing
 * that tells the engine which overload is meant.
 */
using System;

using VelteLix.Engine;


namespace VelteLix {
	public class MaterialImpl : PropFeatureImpl, Material {
		internal MaterialImpl(int ModelID, int ObjectID, int[] ObjectLocation)
			: base(ModelID, ObjectID, ObjectLocation) {
		}

		public MaterialList feature() {
			return (MaterialList)APIEngine.RunMethod(this, "feature", new object[] { });
		}

		public Material feature(String tag) {
			return (Material)APIEngine.RunMethod(this, "feature", new object[] { (int)APIConstants.PLString, tag });
		}

		public InformationList info() {
			return (InformationList)APIEngine.RunMethod(this, "info", new object[] { });
		}

		public Information info(String name) {
			return (Information)APIEngine.RunMethod(this, "info", new object[] { (int)APIConstants.PLString, name });
		}

		public String materialType() {
			return (String)APIEngine.RunMethod(this, "materialType", new object[] { });
		}

		public Material materialType(String name) {
			return (Material)APIEngine.RunMethod(this, "materialType", new object[] { (int)APIConstants.PLString, name });
		}

		/// <summary>
		/// The no-argument form is cast to MaterialModelList, and propertyGroup(group) is cast to
		/// one MaterialModel.
		/// </summary>
		public MaterialModelList propertyGroup() {
			return (MaterialModelList)APIEngine.RunMethod(this, "propertyGroup", new object[] { });
		}

		public MaterialModel propertyGroup(String group) {
			return (MaterialModel)APIEngine.RunMethod(this, "propertyGroup", new object[] { (int)APIConstants.PLString, group });
		}

		/// <summary>
		/// The reply is cast to XDLocalSelection, the same type that InitImpl.selection returns.
		/// </summary>
		public XDLocalSelection selection() {
			return (XDLocalSelection)APIEngine.RunMethod(this, "selection", new object[] { });
		}

	}

}
