/*
 * Wraps one object identified by model ID, object ID and location, and forwards each call by name
 * to APIEngine.RunMethod, casting whatever it returns. The one-argument overloads return a string,
 * while the two-argument overloads also pass a second string and return a MultigridLevel, so calls
 * can be chained.
 */
using com.rennetor.api;
using VelteLix.Engine;
using VelteLix.GenericServer;
using VelteLix.PropertyPkg;
using VelteLix.SolverPkg;

namespace VelteLix
{
	/// <summary>
	/// The client-side implementation of the MultigridLevel interface.
	/// </summary>
	public class MultigridLevelImpl : PropFeatureImpl, MultigridLevel
	{

		internal MultigridLevelImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation)
		{
		}

		public string discretization(string physics)
		{
			// Arguments go as tag-value pairs: the int form of a MethodCaller member, then the
			// value it describes.
			return (string)APIEngine.RunMethod(this, "discretization", new object[]{(int)APIRunMethodAssist.MethodCaller.CallString, physics});
		}

		public MultigridLevel discretization(string physics, string disc)
		{
			return (MultigridLevel)APIEngine.RunMethod(this, "discretization", new object[] {(int)APIRunMethodAssist.MethodCaller.CallString, physics, (int)APIRunMethodAssist.MethodCaller.CallString, disc});
		}

		public string mesh(string geom)
		{
			return (string)APIEngine.RunMethod(this, "mesh", new object[]{(int)APIRunMethodAssist.MethodCaller.CallString, geom});
		}

		public MultigridLevel mesh(string geom, string mesh)
		{
			return (MultigridLevel)APIEngine.RunMethod(this, "mesh", new object[] {(int)APIRunMethodAssist.MethodCaller.CallString, geom, (int)APIRunMethodAssist.MethodCaller.CallString, mesh});
		}
	}
}
