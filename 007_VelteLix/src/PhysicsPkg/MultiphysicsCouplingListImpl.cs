/*
 * List of multiphysics couplings whose create overloads require a geometry tag and whose move
 * reorders entries. Each call forwards to APIEngine.RunMethod with type-code/value pairs, and the
 * result is cast to the declared type.
 */
using System;

using VelteLix.Engine;

namespace VelteLix.PhysicsPkg
{
	public class MultiphysicsCouplingListImpl : ModelEntityListImpl<MultiphysicsCoupling>, MultiphysicsCouplingList, IListMove
	{
		internal MultiphysicsCouplingListImpl(int ModelID, int ObjectID, int[] ObjectLocation)
			: base(ModelID, ObjectID, ObjectLocation)
		{
		}




		public MultiphysicsCoupling create(string tag, string feature, string geom)
		{
			return (MultiphysicsCoupling)APIEngine.RunMethod(this, "create", new Object[] { (int)APIConstants.PLString, tag, (int)APIConstants.PLString, feature, (int)APIConstants.PLString, geom });
		}

		/// <summary>
		/// Eight entries go to the engine: tag, feature and geom as strings, then dim as an int.
		/// </summary>
		public MultiphysicsCoupling create(string tag, string feature, string geom, int dim)
		{
			return (MultiphysicsCoupling)APIEngine.RunMethod(this, "create", new Object[] { (int)APIConstants.PLString, tag, (int)APIConstants.PLString, feature, (int)APIConstants.PLString, geom, (int)APIConstants.PLInt, dim });
		}

		/// <summary>
		/// Returns nothing, so any engine result is discarded; newPosition is passed on without a
		/// local range check.
		/// </summary>
		public void move(string tag, int newPosition)
		{
			APIEngine.RunMethod(this, "move", new Object[] { (int)APIConstants.PLString, tag, (int)APIConstants.PLInt, newPosition });
		}


	}

}
