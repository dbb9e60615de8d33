/*
 * Adds only create to the inherited list behaviour: it passes the tag as a CallString pair to
 * APIEngine.RunMethod and casts the result to OptFeature.
 */
using System.Runtime.CompilerServices;
using com.rennetor.api;
using VelteLix.Engine;
using VelteLix.GenericServer;
using VelteLix.PropertyPkg;
using VelteLix.SelectionPkg;

namespace VelteLix
{
	/// <summary>
	/// The client-side implementation of the OptFeatureList interface.
	/// </summary>
	public class OptFeatureListImpl : PropFeatureListImpl<PropFeature>, OptFeatureList
	{

		internal OptFeatureListImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation)
		{
		}

		public OptFeature create(string tag)
		{
			return (OptFeature)APIEngine.RunMethod(this, "create", new object[]{(int)APIRunMethodAssist.MethodCaller.CallString, tag});
		}
	}
}
