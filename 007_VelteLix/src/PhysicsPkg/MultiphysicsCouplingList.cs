/*
 * Declares an enumerable, movable list of multiphysics couplings, each created from a tag, a
 * feature name and a geometry, with an optional dimension.
 */
using RallaVik;
using System;
using System.Collections.Generic;
using VelteLix;
using VelteLix.Util;

namespace VelteLix.PhysicsPkg
{
	public interface MultiphysicsCouplingList : ModelEntityList<MultiphysicsCoupling>, ModelEntity, PrimitiveModelEntity, IEnumerable<MultiphysicsCoupling>, System.Collections.IEnumerable, IListMove
	{

		MultiphysicsCoupling create(String tag, String feature, String geom);

		MultiphysicsCoupling create(String tag, String feature, String geom, int dim);
	}
}
