/*
 * Reads and sets the fields of one identified object through APIEngine.RunMethod, with one call
 * per method. Most names come in pairs: the form without a value returns the current string or
 * string array, and the form with a value returns the Ode so that settings can be chained. The
 * state and weak lists can be replaced as a whole or changed at a single position.
 */
using com.rennetor.api;
using VelteLix.Engine;
using VelteLix.GenericServer;
using VelteLix.PhysicsPkg;

namespace VelteLix
{
	/// <summary>
	/// The client-side implementation of the Ode interface.
	/// </summary>
	public class OdeImpl : ModelEntityImpl, Ode
	{

		internal OdeImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation)
		{
		}

		public string descr(string state)
		{
			return (string)APIEngine.RunMethod(this, "descr", new object[]{(int)APIRunMethodAssist.MethodCaller.CallString, state});
		}

		public Ode descr(string state, string descr)
		{
			// The state name comes first and the description second; swapping the two strings
			// would still compile, so their order has to be kept by hand.
			return (Ode)APIEngine.RunMethod(this, "descr", new object[] {(int)APIRunMethodAssist.MethodCaller.CallString, state, (int)APIRunMethodAssist.MethodCaller.CallString, descr});
		}

		public string ode(string state)
		{
			return (string)APIEngine.RunMethod(this, "ode", new object[]{(int)APIRunMethodAssist.MethodCaller.CallString, state});
		}

		public Ode ode(string state, string equation)
		{
			return (Ode)APIEngine.RunMethod(this, "ode", new object[] {(int)APIRunMethodAssist.MethodCaller.CallString, state, (int)APIRunMethodAssist.MethodCaller.CallString, equation});
		}

		public string[] state()
		{
			return (string[])APIEngine.RunMethod(this, "state");
		}

		public Ode state(string[] statelist)
		{
			// The whole array is sent as one value tagged CallStringArr.
			return (Ode)APIEngine.RunMethod(this, "state", new object[]{(int)APIRunMethodAssist.MethodCaller.CallStringArr, statelist});
		}

		public Ode state(int pos, string state)
		{
			// Here the int position comes before the string, so the array is {CallInt, pos,
			// CallString, state}.
			return (Ode)APIEngine.RunMethod(this, "state", new object[] {(int)APIRunMethodAssist.MethodCaller.CallInt, pos, (int)APIRunMethodAssist.MethodCaller.CallString, state});
		}

		public string type()
		{
			return (string)APIEngine.RunMethod(this, "type");
		}

		public Ode type(string type)
		{
			return (Ode)APIEngine.RunMethod(this, "type", new object[]{(int)APIRunMethodAssist.MethodCaller.CallString, type});
		}

		public string valueType()
		{
			return (string)APIEngine.RunMethod(this, "valueType");
		}

		public Ode valueType(string valueType)
		{
			return (Ode)APIEngine.RunMethod(this, "valueType", new object[]{(int)APIRunMethodAssist.MethodCaller.CallString, valueType});
		}

		public string[] weak()
		{
			return (string[])APIEngine.RunMethod(this, "weak");
		}

		public Ode weak(string[] wlist)
		{
			return (Ode)APIEngine.RunMethod(this, "weak", new object[]{(int)APIRunMethodAssist.MethodCaller.CallStringArr, wlist});
		}

		public Ode weak(int pos, string wexpr)
		{
			// This has the same shape as state(int, string), but works on the weak list.
			return (Ode)APIEngine.RunMethod(this, "weak", new object[] {(int)APIRunMethodAssist.MethodCaller.CallInt, pos, (int)APIRunMethodAssist.MethodCaller.CallString, wexpr});
		}
	}
}
