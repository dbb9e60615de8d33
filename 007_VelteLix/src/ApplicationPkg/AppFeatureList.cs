/*
 * Declares an enumerable list of property features that can also create a new application feature
 * from a tag and an operation name.
 */
using RallaVik;
using System;
using System.Collections.Generic;
using VelteLix;
using VelteLix.Util;

namespace VelteLix.ApplicationPkg
{
	public interface AppFeatureList : PropFeatureList<PropFeature>, ModelEntityList<PropFeature>, ModelEntity, PrimitiveModelEntity, IEnumerable<PropFeature>, System.Collections.IEnumerable
	{

		AppFeature create(String tag, String oper);
	}
}
