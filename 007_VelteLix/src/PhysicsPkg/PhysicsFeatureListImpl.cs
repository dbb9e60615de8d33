/*
 * Ordered list of physics features that supports creation by tag and feature, optionally with dim,
 * and repositioning through move, all forwarded to the engine.
 */
using System;

using VelteLix.Engine;

namespace VelteLix.PhysicsPkg
{
	public class PhysicsFeatureListImpl : ModelEntityListImpl<PhysicsFeature>, PhysicsFeatureList, IListMove
	{
		internal PhysicsFeatureListImpl(int ModelID, int ObjectID, int[] ObjectLocation)
			: base(ModelID, ObjectID, ObjectLocation)
		{
		}




		public PhysicsFeature create(string tag, string feature)
		{
			return (PhysicsFeature)APIEngine.RunMethod(this, "create", new Object[] { (int)APIConstants.PLString, tag, (int)APIConstants.PLString, feature });
		}

		/// <summary>
		/// dim is appended as a third, int-tagged pair, giving six entries.
		/// </summary>
		public PhysicsFeature create(string tag, string feature, int dim)
		{
			return (PhysicsFeature)APIEngine.RunMethod(this, "create", new Object[] { (int)APIConstants.PLString, tag, (int)APIConstants.PLString, feature, (int)APIConstants.PLInt, dim });
		}

		/// <summary>
		/// Nothing is checked locally; tag and newPosition go straight to the engine's move.
		/// </summary>
		public void move(string tag, int newPosition)
		{
			APIEngine.RunMethod(this, "move", new Object[] { (int)APIConstants.PLString, tag, (int)APIConstants.PLInt, newPosition });
		}


	}

}
