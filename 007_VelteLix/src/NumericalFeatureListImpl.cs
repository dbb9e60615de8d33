/*
 * Forwards create, run and move for one identified object to APIEngine.RunMethod. create sends its
 * tag and oper strings, each led by CallString, and casts the result to NumericalFeature.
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
	/// The client-side implementation of the NumericalFeatureList interface.
	/// </summary>
	public class NumericalFeatureListImpl : PropFeatureListImpl<PropFeature>, NumericalFeatureList
	{

		internal NumericalFeatureListImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation)
		{
		}

		public NumericalFeature create(string tag, string oper)
		{
			return (NumericalFeature)APIEngine.RunMethod(this, "create", new object[]{(int)APIRunMethodAssist.MethodCaller.CallString, tag, (int)APIRunMethodAssist.MethodCaller.CallString, oper});
		}

		public void run()
		{
			APIEngine.RunMethod(this, "run");
		}

		public void move(string tag, int newPosition)
		{
			// The array is {CallString, tag, CallInt, newPosition}, so the position travels as an
			// int with its own tag.
			APIEngine.RunMethod(this, "move", new object[] {(int)APIRunMethodAssist.MethodCaller.CallString, tag, (int)APIRunMethodAssist.MethodCaller.CallInt, newPosition});
		}
	}
}
