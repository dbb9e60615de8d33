/*
 * Declares an enumerable, movable list of physics features whose create overloads take a tag and a
 * feature name, with an optional dimension.
 */
using RallaVik;
using System;
using System.Collections.Generic;
using VelteLix;
using VelteLix.Util;

namespace VelteLix.PhysicsPkg
{
	public interface PhysicsFeatureList : ModelEntityList<PhysicsFeature>, ModelEntity, PrimitiveModelEntity, IEnumerable<PhysicsFeature>, System.Collections.IEnumerable, IListMove
	{

		PhysicsFeature create(String tag, String feature);

		PhysicsFeature create(String tag, String feature, int dim);
	}
}
