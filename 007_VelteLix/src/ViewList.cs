/*
 * Declares an enumerable, movable list of views, created for a geometry, a view dimension or a
 * work plane, and copied by tag onto another geometry or work plane.
 */
using RallaVik;
using System;
using System.Collections.Generic;
using VelteLix;
using VelteLix.Util;

namespace VelteLix
{
	public interface ViewList : ModelEntityList<View>, ModelEntity, PrimitiveModelEntity, IEnumerable<View>, System.Collections.IEnumerable, IListMove
	{

		View copyToGeometry(String newTag, String tag, String geom);

		View copyToWorkPlane(String newTag, String tag, String geom, String workPlane);

		View create(String tag, String geom);

		View create(String tag, int viewdim);

		View create(String tag, String geom, String workPlane);
	}
}
