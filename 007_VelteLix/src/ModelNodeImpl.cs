/*
 * Gives a model node access to its sub-lists and settings by forwarding every call to
 * APIEngine.RunMethod with this node and a method name, then casting the returned object to the
 * declared type. Getters pass no argument array. Setters pass an object[] of alternating type code
 * and value, for example {PLBoolean, true} for a single bool. The class declares no fields of its
 * own, so every call goes to the engine again and nothing is cached between calls.
 */
using VelteLix.Engine;
using VelteLix.PhysicsPkg;

namespace VelteLix
{
	public class ModelNodeImpl : AbstractModelImpl, ModelNode, AbstractModel, ModelEntity, PrimitiveModelEntity
	{
		/// <summary>
		/// Internal, so only code in this assembly can build nodes; the three identifiers are
		/// passed unchanged to AbstractModelImpl.
		/// </summary>
		internal ModelNodeImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation)
		{

		}
		public ModelNode baseSystem(string name)
		{
			return (ModelNode) APIEngine.RunMethod(this, "baseSystem", new object[] { (int)APIConstants.PLString, name });
		}
		public ComponentCoordsysList coordSystem()
		{
			return (ComponentCoordsysList) APIEngine.RunMethod(this, "coordSystem");
		}
		public ComponentCplList cpl()
		{
			return (ComponentCplList) APIEngine.RunMethod(this, "cpl");
		}
		/// <summary>
		/// The getter and the setter share the engine name "defineAllFrames", and the setter sends
		/// its bool as a PLBoolean pair. The getter unboxes to bool, so a null reply from the
		/// engine would throw NullReferenceException rather than read as false.
		/// </summary>
		public bool defineAllFrames()
		{
			return (bool) APIEngine.RunMethod(this, "defineAllFrames");
		}
		public ModelNode defineAllFrames(bool define)
		{
			return (ModelNode) APIEngine.RunMethod(this, "defineAllFrames", new object[] { (int)APIConstants.PLBoolean, define });
		}
		public bool defineLocalCoord()
		{
			return (bool) APIEngine.RunMethod(this, "defineLocalCoord");
		}
		public ModelNode defineLocalCoord(bool define)
		{
			return (ModelNode) APIEngine.RunMethod(this, "defineLocalCoord", new object[] { (int)APIConstants.PLBoolean, define });
		}
		public ComponentExtraDimList extraDim()
		{
			return (ComponentExtraDimList) APIEngine.RunMethod(this, "extraDim");
		}
		public ComponentFunctionFeatureList func()
		{
			return (ComponentFunctionFeatureList) APIEngine.RunMethod(this, "func");
		}
		public ComponentGeomList geom()
		{
			return (ComponentGeomList) APIEngine.RunMethod(this, "geom");
		}
		public string[] geometryCoord()
		{
			return (string[]) APIEngine.RunMethod(this, "geometryCoord");
		}
		/// <summary>
		/// The whole string array goes as one PLStringVector pair, not one pair per element. The
		/// materialCoord, meshCoord and spatialCoord setters send their arrays the same way.
		/// </summary>
		public ModelNode geometryCoord(string[] coord)
		{
			return (ModelNode) APIEngine.RunMethod(this, "geometryCoord", new object[] { (int)APIConstants.PLStringVector, coord });
		}
		/// <summary>
		/// massProp and probe both cast to ComponentProbeFeatureList but send different method
		/// names, so they are distinct engine calls that share a result type.
		/// </summary>
		public ComponentProbeFeatureList massProp()
		{
			return (ComponentProbeFeatureList) APIEngine.RunMethod(this, "massProp");
		}
		public ComponentMaterialList material()
		{
			return (ComponentMaterialList) APIEngine.RunMethod(this, "material");
		}
		public string[] materialCoord()
		{
			return (string[]) APIEngine.RunMethod(this, "materialCoord");
		}
		public ModelNode materialCoord(string[] coord)
		{
			return (ModelNode) APIEngine.RunMethod(this, "materialCoord", new object[] { (int)APIConstants.PLStringVector, coord });
		}
		public ComponentMeshList mesh()
		{
			return (ComponentMeshList) APIEngine.RunMethod(this, "mesh");
		}
		public string[] meshCoord()
		{
			return (string[]) APIEngine.RunMethod(this, "meshCoord");
		}
		public ModelNode meshCoord(string[] coord)
		{
			return (ModelNode) APIEngine.RunMethod(this, "meshCoord", new object[] { (int)APIConstants.PLStringVector, coord });
		}
		public VelteLix.PhysicsPkg.ComponentMultiphysicsCouplingList multiphysics()
		{
			return (VelteLix.PhysicsPkg.ComponentMultiphysicsCouplingList) APIEngine.RunMethod(this, "multiphysics");
		}
		public ComponentPairList pair()
		{
			return (ComponentPairList) APIEngine.RunMethod(this, "pair");
		}
		public ComponentPhysicsList physics()
		{
			return (ComponentPhysicsList) APIEngine.RunMethod(this, "physics");
		}
		public ComponentProbeFeatureList probe()
		{
			return (ComponentProbeFeatureList) APIEngine.RunMethod(this, "probe");
		}
		public ComponentSelectionList selection()
		{
			return (ComponentSelectionList) APIEngine.RunMethod(this, "selection");
		}
		public string sorder()
		{
			return (string) APIEngine.RunMethod(this, "sorder");
		}
		/// <summary>
		/// Sent as a PLString pair. The reply is cast to ModelNode, so a reply of another type
		/// throws InvalidCastException, while a null reply comes back as null.
		/// </summary>
		public ModelNode sorder(string sorder)
		{
			return (ModelNode) APIEngine.RunMethod(this, "sorder", new object[] { (int)APIConstants.PLString, sorder });
		}
		public string[] spatialCoord()
		{
			return (string[]) APIEngine.RunMethod(this, "spatialCoord");
		}
		public ModelNode spatialCoord(string[] coord)
		{
			return (ModelNode) APIEngine.RunMethod(this, "spatialCoord", new object[] { (int)APIConstants.PLStringVector, coord });
		}
		public ComponentExprList variable()
		{
			return (ComponentExprList) APIEngine.RunMethod(this, "variable");
		}
		public ComponentViewList view()
		{
			return (ComponentViewList) APIEngine.RunMethod(this, "view");
		}
	}
}
