/*
 * Physics field wrapper whose component and field methods return strings when called without
 * arguments. Called with arguments, they send those arguments to the engine and return a
 * PhysicsField.
 */
using System;

using VelteLix.Engine;

namespace VelteLix.PhysicsPkg
{
	public class PhysicsFieldImpl : ModelEntityImpl, PhysicsField
	{
		internal PhysicsFieldImpl(int ModelID, int ObjectID, int[] ObjectLocation)
			: base(ModelID, ObjectID, ObjectLocation)
		{
		}




		public string[] component()
		{
			return (string[])APIEngine.RunMethod(this, "component");
		}

		/// <summary>
		/// The names array is sent as a single string-vector pair.
		/// </summary>
		public PhysicsField component(string[] names)
		{
			return (PhysicsField)APIEngine.RunMethod(this, "component", new Object[] { (int)APIConstants.PLStringVector, names });
		}

		/// <summary>
		/// pos comes before name in the argument array, so component(1, "u") sends {PLInt, 1,
		/// PLString, "u"}.
		/// </summary>
		public PhysicsField component(int pos, string name)
		{
			return (PhysicsField)APIEngine.RunMethod(this, "component", new Object[] { (int)APIConstants.PLInt, pos, (int)APIConstants.PLString, name });
		}

		public string field()
		{
			return (string)APIEngine.RunMethod(this, "field");
		}

		public PhysicsField field(string name)
		{
			return (PhysicsField)APIEngine.RunMethod(this, "field", new Object[] { (int)APIConstants.PLString, name });
		}


	}

}
