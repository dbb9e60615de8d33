/*
 * Gets and sets five string expressions of one identified object by passing the method name, plus
 * one tagged string for setters, to APIEngine.RunMethod. Unlike the paired methods in the other
 * classes here, each setter returns void, so calls on this type cannot be chained.
 */
using com.rennetor.api;
using VelteLix.Engine;
using VelteLix.GenericServer;
using VelteLix.PropertyPkg;
using VelteLix.SelectionPkg;

namespace VelteLix
{
	/// <summary>
	/// The client-side implementation of the OptFeature interface.
	/// </summary>
	public class OptFeatureImpl : PropFeatureImpl, OptFeature
	{

		internal OptFeatureImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation)
		{
		}

		public string comp()
		{
			return (string)APIEngine.RunMethod(this, "comp");
		}

		public void comp(string compName)
		{
			// Each getter and setter share a name and differ only in whether a string is passed;
			// the setter discards whatever RunMethod returns.
			APIEngine.RunMethod(this, "comp", new object[]{(int)APIRunMethodAssist.MethodCaller.CallString, compName});
		}

		public string constr()
		{
			return (string)APIEngine.RunMethod(this, "constr");
		}

		public void constr(string constrExpr)
		{
			APIEngine.RunMethod(this, "constr", new object[]{(int)APIRunMethodAssist.MethodCaller.CallString, constrExpr});
		}

		public string lbound()
		{
			return (string)APIEngine.RunMethod(this, "lbound");
		}

		public void lbound(string boundExpr)
		{
			// lbound and ubound take separate expressions, and nothing here checks how the two
			// relate.
			APIEngine.RunMethod(this, "lbound", new object[]{(int)APIRunMethodAssist.MethodCaller.CallString, boundExpr});
		}

		public string scale()
		{
			return (string)APIEngine.RunMethod(this, "scale");
		}

		public void scale(string scaleExpr)
		{
			APIEngine.RunMethod(this, "scale", new object[]{(int)APIRunMethodAssist.MethodCaller.CallString, scaleExpr});
		}

		public string ubound()
		{
			return (string)APIEngine.RunMethod(this, "ubound");
		}

		public void ubound(string boundExpr)
		{
			APIEngine.RunMethod(this, "ubound", new object[]{(int)APIRunMethodAssist.MethodCaller.CallString, boundExpr});
		}
	}
}
