/*
 * Declares an enumerable, movable list of property features that creates a view feature from a tag
 * and a type.
 */
using RallaVik;
using System;
using System.Collections.Generic;
using VelteLix;
using VelteLix.Util;

namespace VelteLix
{
	public interface ViewFeatureList : PropFeatureList<PropFeature>, ModelEntityList<PropFeature>, ModelEntity, PrimitiveModelEntity, IEnumerable<PropFeature>, System.Collections.IEnumerable, IListMove
	{

		ViewFeature create(String tag, String type);
	}
}
