/*
 * Exposes child features, feature info, local selections and result generation for one identified
 * object, each as a call to APIEngine.RunMethod with the method name and tagged arguments. feature
 * and featureInfo each come in two forms: a list form with no arguments and a single-item form
 * that takes a tag.
 */
using com.rennetor.api;
using VelteLix.Engine;
using VelteLix.GenericServer;
using VelteLix.PhysicsPkg;
using VelteLix.PropertyPkg;
using VelteLix.SelectionPkg;

namespace VelteLix
{
	/// <summary>
	/// The client-side implementation of the ProbeFeature interface.
	/// </summary>
	public class ProbeFeatureImpl : PropFeatureImpl, ProbeFeature
	{

		internal ProbeFeatureImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation)
		{
		}

		public ProbeFeature create(string tag, string oper)
		{
			// Two strings, tag then oper, are sent as two CallString pairs, and the result is cast
			// back to ProbeFeature.
			return (ProbeFeature)APIEngine.RunMethod(this, "create", new object[]{(int)APIRunMethodAssist.MethodCaller.CallString, tag, (int)APIRunMethodAssist.MethodCaller.CallString, oper});
		}

		public ProbeFeatureList feature()
		{
			return (ProbeFeatureList)APIEngine.RunMethod(this, "feature");
		}

		public ProbeFeature feature(string tag)
		{
			return (ProbeFeature)APIEngine.RunMethod(this, "feature", new object[]{(int)APIRunMethodAssist.MethodCaller.CallString, tag});
		}

		public FeatureInfoList featureInfo()
		{
			return (FeatureInfoList)APIEngine.RunMethod(this, "featureInfo");
		}

		public FeatureInfo featureInfo(string tag)
		{
			return (FeatureInfo)APIEngine.RunMethod(this, "featureInfo", new object[]{(int)APIRunMethodAssist.MethodCaller.CallString, tag});
		}

		public void genResult(string solution)
		{
			// genResult returns nothing, and whatever RunMethod returns is dropped.
			APIEngine.RunMethod(this, "genResult", new object[]{(int)APIRunMethodAssist.MethodCaller.CallString, solution});
		}

		public LocalSelection selection(string name)
		{
			return (LocalSelection)APIEngine.RunMethod(this, "selection", new object[]{(int)APIRunMethodAssist.MethodCaller.CallString, name});
		}
	}
}
