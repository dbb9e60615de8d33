/*
 * Adds create overloads that take a tag, a feature name and optionally a dimension, but no
 * geometry. The geometry-taking overloads still come from MultiphysicsCouplingList, so callers can
 * use either form.
 */
using RallaVik;
using System;
using System.Collections.Generic;
using VelteLix;
using VelteLix.Util;

namespace VelteLix.PhysicsPkg
{
	public interface ComponentMultiphysicsCouplingList : MultiphysicsCouplingList, ModelEntityList<MultiphysicsCoupling>, ModelEntity, PrimitiveModelEntity, IEnumerable<MultiphysicsCoupling>, System.Collections.IEnumerable, IListMove
	{

		MultiphysicsCoupling create(String tag, String feature);

		MultiphysicsCoupling create(String tag, String feature, int dim);
	}
}
