/*
 * Extends SelectionImpl with a named tag that is read with no arguments and set with a PLString
 * argument through the engine method "named".
 */
using System;

using VelteLix.Engine;


namespace VelteLix {
	public class LocalSelectionImpl : SelectionImpl, LocalSelection {
		internal LocalSelectionImpl(int ModelID, int ObjectID, int[] ObjectLocation)
			: base(ModelID, ObjectID, ObjectLocation) {
		}

		public String named() {
			return (String)APIEngine.RunMethod(this, "named", new object[] { });
		}

		public LocalSelection named(String selTag) {
			return (LocalSelection)APIEngine.RunMethod(this, "named", new object[] { (int)APIConstants.PLString, selTag });
		}

	}

}
