/*
 * Declares a model component node that hands out its per-component lists, such as geometry, mesh,
 * material, physics, selection, variables and views. It also offers getter and setter pairs for
 * coordinate names and flags. Every setter takes the new value and returns ModelNode, so calls can
 * be chained.
 */
using System;

namespace VelteLix
{
	public interface ModelNode: AbstractModel
	{
		ModelNode baseSystem(String name);
		ComponentCoordsysList coordSystem();
		ComponentCplList cpl();
		Boolean defineAllFrames();
		ModelNode defineAllFrames(Boolean define);
		Boolean defineLocalCoord();
		ModelNode defineLocalCoord(Boolean define);
		ComponentExtraDimList extraDim();
		ComponentFunctionFeatureList func();
		ComponentGeomList geom();
		String[] geometryCoord();
		ModelNode geometryCoord(String[] coord);
		/// <summary>
		/// massProp and probe both return ComponentProbeFeatureList.
		/// </summary>
		ComponentProbeFeatureList massProp();
		ComponentMaterialList material();
		String[] materialCoord();
		ModelNode materialCoord(String[] coord);
		ComponentMeshList mesh();
		String[] meshCoord();
		ModelNode meshCoord(String[] coord);
		VelteLix.PhysicsPkg.ComponentMultiphysicsCouplingList multiphysics();
		ComponentPairList pair();
		ComponentPhysicsList physics();
		ComponentProbeFeatureList probe();
		ComponentSelectionList selection();
		String sorder();
		ModelNode sorder(String sorder);
		String[] spatialCoord();
		ModelNode spatialCoord(String[] coord);
		ComponentExprList variable();
		ComponentViewList view();
	}
}
