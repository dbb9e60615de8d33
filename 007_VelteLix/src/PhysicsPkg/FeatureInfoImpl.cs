/*
 * Wraps one feature-info entity: each method forwards its arguments to APIEngine.RunMethod as
 * type-code/value pairs under a method name and casts the result to the declared type. Lock
 * queries and removal, table and string-array reads, and set calls all target the engine object
 * named by the ids given to the base constructor. set and clearLocks are cast to FeatureInfo, so
 * their results can be used for further calls.
 */
using System;

using VelteLix.Engine;

namespace VelteLix.PhysicsPkg
{
	public class FeatureInfoImpl : ModelEntityImpl, FeatureInfo
	{
		internal FeatureInfoImpl(int ModelID, int ObjectID, int[] ObjectLocation)
			: base(ModelID, ObjectID, ObjectLocation)
		{
		}




		public FeatureInfo clearLocks()
		{
			return (FeatureInfo)APIEngine.RunMethod(this, "clearLocks");
		}

		public string[][] getInfoTable(string id)
		{
			return (string[][])APIEngine.RunMethod(this, "getInfoTable", new Object[] { (int)APIConstants.PLString, id });
		}

		/// <summary>
		/// options travels as one string-vector pair. An empty params call therefore still sends
		/// four entries, where the one-argument overload sends two.
		/// </summary>
		public string[][] getInfoTable(string id, params string[] options)
		{
			return (string[][])APIEngine.RunMethod(this, "getInfoTable", new Object[] { (int)APIConstants.PLString, id, (int)APIConstants.PLStringVector, options });
		}

		public string[] getStringArray(string name)
		{
			return (string[])APIEngine.RunMethod(this, "getStringArray", new Object[] { (int)APIConstants.PLString, name });
		}

		public string[] getStringArray(string name, int sdim)
		{
			return (string[])APIEngine.RunMethod(this, "getStringArray", new Object[] { (int)APIConstants.PLString, name, (int)APIConstants.PLInt, sdim });
		}

		/// <summary>
		/// Unboxing with (bool) throws if the engine returns null or a value that is not a bool.
		/// </summary>
		public bool isLocked(string name)
		{
			return (bool)APIEngine.RunMethod(this, "isLocked", new Object[] { (int)APIConstants.PLString, name });
		}

		public string removeLock(string name)
		{
			return (string)APIEngine.RunMethod(this, "removeLock", new Object[] { (int)APIConstants.PLString, name });
		}

		public FeatureInfo set(string name, string[] expr)
		{
			return (FeatureInfo)APIEngine.RunMethod(this, "set", new Object[] { (int)APIConstants.PLString, name, (int)APIConstants.PLStringVector, expr });
		}

		/// <summary>
		/// Pair order is name, sdim, expr, giving six entries; set("n", 2, {"a"}) sends {PLString,
		/// "n", PLInt, 2, PLStringVector, {"a"}}.
		/// </summary>
		public FeatureInfo set(string name, int sdim, string[] expr)
		{
			return (FeatureInfo)APIEngine.RunMethod(this, "set", new Object[] { (int)APIConstants.PLString, name, (int)APIConstants.PLInt, sdim, (int)APIConstants.PLStringVector, expr });
		}


	}

}
