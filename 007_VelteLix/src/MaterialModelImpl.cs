/*
 * Forwards reads and writes of a property group's named parameters, input and output quantities,
 * descriptions and functions to the engine. Parameters are addressed by name. The set overloads
 * send a string, string array, double or double array, or one element at a position, and size
 * reads or writes a parameter's dimensions. Every call encodes each argument as a type code
 * followed by its value, so the engine tells overloads apart by the sequence of codes, not by C#
 * types.
 */
using System;

using VelteLix.Engine;


namespace VelteLix {
	public class MaterialModelImpl : ModelEntityImpl, MaterialModel {
		internal MaterialModelImpl(int ModelID, int ObjectID, int[] ObjectLocation)
			: base(ModelID, ObjectID, ObjectLocation) {
		}

		/// <summary>
		/// quantity is sent as a PLString, and removeInput uses the same encoding; the reply is
		/// cast to MaterialModel.
		/// </summary>
		public MaterialModel addInput(String quantity) {
			return (MaterialModel)APIEngine.RunMethod(this, "addInput", new object[] { (int)APIConstants.PLString, quantity });
		}

		/// <summary>
		/// With pname alone the description is read as a string; the two-argument overload below
		/// sends pname and then the new text.
		/// </summary>
		public String descr(String pname) {
			return (String)APIEngine.RunMethod(this, "descr", new object[] { (int)APIConstants.PLString, pname });
		}

		public MaterialModel descr(String pname, String descr) {
			return (MaterialModel)APIEngine.RunMethod(this, "descr", new object[] { (int)APIConstants.PLString, pname, (int)APIConstants.PLString, descr });
		}

		/// <summary>
		/// This return type is in the PhysicsPkg namespace, not VelteLix.
		/// </summary>
		public VelteLix.PhysicsPkg.FeatureInfoList featureInfo() {
			// The reply is cast to a type from VelteLix.PhysicsPkg, so these lists differ from the
			// VelteLix lists that info and func return.
			return (VelteLix.PhysicsPkg.FeatureInfoList)APIEngine.RunMethod(this, "featureInfo", new object[] { });
		}

		public VelteLix.PhysicsPkg.FeatureInfo featureInfo(String tag) {
			return (VelteLix.PhysicsPkg.FeatureInfo)APIEngine.RunMethod(this, "featureInfo", new object[] { (int)APIConstants.PLString, tag });
		}

		public FunctionFeatureList func() {
			return (FunctionFeatureList)APIEngine.RunMethod(this, "func", new object[] { });
		}

		public FunctionFeature func(String tag) {
			return (FunctionFeature)APIEngine.RunMethod(this, "func", new object[] { (int)APIConstants.PLString, tag });
		}

		/// <summary>
		/// getString and getStringArray send the same PLString name and differ only in engine
		/// method name and cast; a result of the other kind throws InvalidCastException.
		/// </summary>
		public String getString(String pname) {
			return (String)APIEngine.RunMethod(this, "getString", new object[] { (int)APIConstants.PLString, pname });
		}

		public String[] getStringArray(String pname) {
			return (String[])APIEngine.RunMethod(this, "getStringArray", new object[] { (int)APIConstants.PLString, pname });
		}

		public String getValueType(String name) {
			return (String)APIEngine.RunMethod(this, "getValueType", new object[] { (int)APIConstants.PLString, name });
		}

		/// <summary>
		/// Unboxing to bool needs a boxed bool from the engine; a null result throws.
		/// </summary>
		public bool hasParam(String pname) {
			return (bool)APIEngine.RunMethod(this, "hasParam", new object[] { (int)APIConstants.PLString, pname });
		}

		public InformationList info() {
			return (InformationList)APIEngine.RunMethod(this, "info", new object[] { });
		}

		public Information info(String name) {
			return (Information)APIEngine.RunMethod(this, "info", new object[] { (int)APIConstants.PLString, name });
		}

		/// <summary>
		/// No arguments are sent, and the engine's string array is returned as is apart from the
		/// cast.
		/// </summary>
		public String[] input() {
			return (String[])APIEngine.RunMethod(this, "input", new object[] { });
		}

		public MaterialModel removeInput(String quantity) {
			return (MaterialModel)APIEngine.RunMethod(this, "removeInput", new object[] { (int)APIConstants.PLString, quantity });
		}

		public MaterialModel removeOutput(String quantity) {
			return (MaterialModel)APIEngine.RunMethod(this, "removeOutput", new object[] { (int)APIConstants.PLString, quantity });
		}

		public MaterialModel removeParam(String property) {
			return (MaterialModel)APIEngine.RunMethod(this, "removeParam", new object[] { (int)APIConstants.PLString, property });
		}

		/// <summary>
		/// In these four overloads the type code after pname (PLString, PLStringVector, PLDouble or
		/// PLDoubleVector) tells the engine which kind of value follows.
		/// </summary>
		public MaterialModel set(String pname, String value) {
			return (MaterialModel)APIEngine.RunMethod(this, "set", new object[] { (int)APIConstants.PLString, pname, (int)APIConstants.PLString, value });
		}

		public MaterialModel set(String pname, String[] value) {
			return (MaterialModel)APIEngine.RunMethod(this, "set", new object[] { (int)APIConstants.PLString, pname, (int)APIConstants.PLStringVector, value });
		}

		public MaterialModel set(String pname, double value) {
			return (MaterialModel)APIEngine.RunMethod(this, "set", new object[] { (int)APIConstants.PLString, pname, (int)APIConstants.PLDouble, value });
		}

		public MaterialModel set(String pname, double[] value) {
			return (MaterialModel)APIEngine.RunMethod(this, "set", new object[] { (int)APIConstants.PLString, pname, (int)APIConstants.PLDoubleVector, value });
		}

		/// <summary>
		/// The positional overloads put pos between the name and the value as a PLInt pair; for
		/// example, set("k", 2, 1.5) sends PLString, "k", PLInt, 2, PLDouble, 1.5.
		/// </summary>
		public MaterialModel set(String pname, int pos, String value) {
			return (MaterialModel)APIEngine.RunMethod(this, "set", new object[] { (int)APIConstants.PLString, pname, (int)APIConstants.PLInt, pos, (int)APIConstants.PLString, value });
		}

		public MaterialModel set(String pname, int pos, double value) {
			return (MaterialModel)APIEngine.RunMethod(this, "set", new object[] { (int)APIConstants.PLString, pname, (int)APIConstants.PLInt, pos, (int)APIConstants.PLDouble, value });
		}

		/// <summary>
		/// size(pname) reads dimensions as int[], and size(pname, size) sends them back as a
		/// PLIntVector pair after the name.
		/// </summary>
		public int[] size(String pname) {
			return (int[])APIEngine.RunMethod(this, "size", new object[] { (int)APIConstants.PLString, pname });
		}

		public MaterialModel size(String pname, int[] size) {
			return (MaterialModel)APIEngine.RunMethod(this, "size", new object[] { (int)APIConstants.PLString, pname, (int)APIConstants.PLIntVector, size });
		}

		/// <summary>
		/// Takes no arguments and returns the engine's string array after the cast.
		/// </summary>
		public String[] param() {
			return (String[])APIEngine.RunMethod(this, "param", new object[] { });
		}

	}

}
