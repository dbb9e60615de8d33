/*
 * Declares shared view members: axis and camera features, lights, and lists for hiding geometry
 * entities, mesh and drawn objects, each also reachable by tag.
 */
using RallaVik;
using System;
using VelteLix;
using VelteLix.Util;

namespace VelteLix
{
	public interface ViewBase : PropFeature, SelectionEntity, ModelEntity, PrimitiveModelEntity, SelectionContainer
	{

		ViewFeature axis();

		ViewFeature camera();

		HideGeomList hideEntities();

		HideGeom hideEntities(String tag);

		HideMeshList hideMesh();

		HideMesh hideMesh(String tag);

		HideDrawList hideObjects();

		HideDraw hideObjects(String tag);

		ViewFeatureList light();

		ViewFeature light(String tag);
	}
}
