/*
 * Forwards list operations for one identified object to APIEngine.RunMethod by method name, and
 * casts the result of create to MultigridLevel.
 */
using System.Runtime.CompilerServices;
using com.rennetor.api;
using VelteLix.Engine;
using VelteLix.GenericServer;
using VelteLix.PropertyPkg;
using VelteLix.SolverPkg;

namespace VelteLix
{
	/// <summary>
	/// The client-side implementation of the MultigridLevelList interface.
	/// </summary>
	public class MultigridLevelListImpl : PropFeatureListImpl<PropFeature>, MultigridLevelList
	{

		internal MultigridLevelListImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation)
		{
		}

		public MultigridLevel create(string tag)
		{
			return (MultigridLevel)APIEngine.RunMethod(this, "create", new object[]{(int)APIRunMethodAssist.MethodCaller.CallString, tag});
		}

		public void move(string tag, int newPosition)
		{
			// The tag string comes first and the new position second, each preceded by its type
			// tag; move discards whatever RunMethod returns.
			APIEngine.RunMethod(this, "move", new object[] {(int)APIRunMethodAssist.MethodCaller.CallString, tag, (int)APIRunMethodAssist.MethodCaller.CallInt, newPosition});
		}
	}
}
