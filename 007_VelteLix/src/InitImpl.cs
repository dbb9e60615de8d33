/*
 * Exposes the engine-side selection of an expression entity, with the engine's reply cast to
 * XDLocalSelection.
 */
using VelteLix.Engine;


namespace VelteLix {
	public class InitImpl : ExpressionEntityImpl, Init {
		internal InitImpl(int ModelID, int ObjectID, int[] ObjectLocation)
			: base(ModelID, ObjectID, ObjectLocation) {
		}

		public XDLocalSelection selection() {
			return (XDLocalSelection)APIEngine.RunMethod(this, "selection", new object[] { });
		}

	}

}
