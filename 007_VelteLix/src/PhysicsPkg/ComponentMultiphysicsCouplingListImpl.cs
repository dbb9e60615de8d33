/*
 * Adds two coupling-creation overloads that take no geometry argument to the base coupling list.
 * Both forward to the engine under the name "create" and cast the result to MultiphysicsCoupling.
 */
using System;

using VelteLix.Engine;

namespace VelteLix.PhysicsPkg
{
	public class ComponentMultiphysicsCouplingListImpl : MultiphysicsCouplingListImpl, ComponentMultiphysicsCouplingList
	{
		internal ComponentMultiphysicsCouplingListImpl(int ModelID, int ObjectID, int[] ObjectLocation)
			: base(ModelID, ObjectID, ObjectLocation)
		{
		}




		/// <summary>
		/// Sends tag and feature as two string-tagged pairs, so the engine receives four array
		/// entries in that order.
		/// </summary>
		public MultiphysicsCoupling create(string tag, string feature)
		{
			return (MultiphysicsCoupling)APIEngine.RunMethod(this, "create", new Object[] { (int)APIConstants.PLString, tag, (int)APIConstants.PLString, feature });
		}

		public MultiphysicsCoupling create(string tag, string feature, int dim)
		{
			return (MultiphysicsCoupling)APIEngine.RunMethod(this, "create", new Object[] { (int)APIConstants.PLString, tag, (int)APIConstants.PLString, feature, (int)APIConstants.PLInt, dim });
		}


	}

}
