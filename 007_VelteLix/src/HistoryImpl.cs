/*
 * Forwards a history entity's completion flag and its enable and disable requests to the engine.
 */
using VelteLix.Engine;


namespace VelteLix {
	public class HistoryImpl : ModelEntityImpl, History {
		internal HistoryImpl(int ModelID, int ObjectID, int[] ObjectLocation)
			: base(ModelID, ObjectID, ObjectLocation) {
		}

		/// <summary>
		/// The flag is sent with the PLBoolean code, and whatever the engine returns is discarded.
		/// </summary>
		public void complete(bool isComplete) {
			APIEngine.RunMethod(this, "complete", new object[] { (int)APIConstants.PLBoolean, isComplete });
		}

		public void disable() {
			APIEngine.RunMethod(this, "disable", new object[] { });
		}

		public void enable() {
			APIEngine.RunMethod(this, "enable", new object[] { });
		}

		/// <summary>
		/// Unboxing to bool needs a boxed bool from the engine; a null result throws.
		/// </summary>
		public bool isComplete() {
			return (bool)APIEngine.RunMethod(this, "isComplete", new object[] { });
		}

	}

}
