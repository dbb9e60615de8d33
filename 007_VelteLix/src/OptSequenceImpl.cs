/*
 * Gives access to the bound, constr, gconstr, objective and scale groups of one identified object
 * through APIEngine.RunMethod. Each group has two forms: without arguments it returns the whole
 * list, and with a tag it returns one member cast to the single-item type.
 */
using com.rennetor.api;
using VelteLix.Engine;
using VelteLix.GenericServer;
using VelteLix.PropertyPkg;

namespace VelteLix
{
	/// <summary>
	/// The client-side implementation of the OptSequence interface.
	/// </summary>
	public class OptSequenceImpl : ModelEntityImpl, OptSequence
	{

		internal OptSequenceImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation)
		{
		}

		public OptFeatureList bound()
		{
			return (OptFeatureList)APIEngine.RunMethod(this, "bound");
		}

		public OptFeature bound(string tag)
		{
			// The tag is sent as a CallString pair, and the result is cast to OptFeature rather
			// than to the list type returned by the overload above.
			return (OptFeature)APIEngine.RunMethod(this, "bound", new object[]{(int)APIRunMethodAssist.MethodCaller.CallString, tag});
		}

		public ConstrList constr()
		{
			// constr returns ConstrList and Constr, not the OptFeature types used by the other
			// four groups.
			return (ConstrList)APIEngine.RunMethod(this, "constr");
		}

		public Constr constr(string tag)
		{
			return (Constr)APIEngine.RunMethod(this, "constr", new object[]{(int)APIRunMethodAssist.MethodCaller.CallString, tag});
		}

		public OptFeatureList gconstr()
		{
			return (OptFeatureList)APIEngine.RunMethod(this, "gconstr");
		}

		public OptFeature gconstr(string tag)
		{
			return (OptFeature)APIEngine.RunMethod(this, "gconstr", new object[]{(int)APIRunMethodAssist.MethodCaller.CallString, tag});
		}

		public OptFeatureList objective()
		{
			return (OptFeatureList)APIEngine.RunMethod(this, "objective");
		}

		public OptFeature objective(string tag)
		{
			return (OptFeature)APIEngine.RunMethod(this, "objective", new object[]{(int)APIRunMethodAssist.MethodCaller.CallString, tag});
		}

		public OptFeatureList scale()
		{
			return (OptFeatureList)APIEngine.RunMethod(this, "scale");
		}

		public OptFeature scale(string tag)
		{
			return (OptFeature)APIEngine.RunMethod(this, "scale", new object[]{(int)APIRunMethodAssist.MethodCaller.CallString, tag});
		}
	}
}
