/*
 * Reads and writes an integer order on a rule feature through the engine method "order".
 */
using VelteLix.Engine;


namespace VelteLix {
	public class IntRuleFeatureImpl : ModelEntityImpl, IntRuleFeature {
		internal IntRuleFeatureImpl(int ModelID, int ObjectID, int[] ObjectLocation)
			: base(ModelID, ObjectID, ObjectLocation) {
		}

		public int order() {
			return (int)APIEngine.RunMethod(this, "order", new object[] { });
		}

		/// <summary>
		/// gporder is sent as a PLInt, and the engine's reply is ignored, so this setter returns
		/// nothing.
		/// </summary>
		public void order(int gporder) {
			APIEngine.RunMethod(this, "order", new object[] { (int)APIConstants.PLInt, gporder });
		}

	}

}
