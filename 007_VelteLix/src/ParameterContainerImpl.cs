/*
 * Holds the model ID, object ID and location that identify one object, forwards hasParam, param
 * and ToString to APIEngine.RunMethod, and defines equality from those identifiers.
 */
using System;
using System.Linq;
using com.rennetor.api;
using VelteLix.Engine;
using VelteLix.GenericServer;

namespace VelteLix
{
	/// <summary>
	/// The client-side implementation of the ParameterContainer interface.
	/// </summary>
	public class ParameterContainerImpl : ParameterContainer
	{
		public int ModelID { get; private set; }
		public int ObjectID { get; private set; }
		public int[] ObjectLocation { get; private set; }

		internal ParameterContainerImpl(int ModelID, int ObjectID, int[] ObjectLocation)
		{
			this.ModelID = ModelID;
			this.ObjectID = ObjectID;
			this.ObjectLocation = ObjectLocation;
		}

		public bool hasParam(string pname)
		{
			return (bool)APIEngine.RunMethod(this, "hasParam", new object[]{(int)APIRunMethodAssist.MethodCaller.CallString, pname});
		}

		public string[] param()
		{
			return (string[])APIEngine.RunMethod(this, "param");
		}

		public override bool Equals(object obj)
		{
			var other = obj as ParameterContainerImpl;
			// Two containers are equal when both IDs match and their location arrays hold the same
			// elements in order; the as cast makes any object that is not a ParameterContainerImpl
			// compare unequal.
			return other != null && ModelID == other.ModelID && ObjectID == other.ObjectID && ObjectLocation.SequenceEqual(other.ObjectLocation);
		}

		public override int GetHashCode()
		{
			// The hash leaves out ObjectLocation, which stays consistent with Equals. For example,
			// ModelID 2 and ObjectID 5 give 16382 ^ 5 = 16379.
			return (8191 * ModelID) ^ ObjectID;
		}

		public override string ToString()
		{
			return (string)APIEngine.RunMethod(this, "toString");
		}
	}
}
