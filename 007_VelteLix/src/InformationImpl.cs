/*
 * Reads and writes an information entity's body and title text. Each property uses one engine
 * method name: called with no arguments it reads, and called with a PLString argument it writes
 * and returns the reply cast to Information.
 */
using System;

using VelteLix.Engine;


namespace VelteLix {
	public class InformationImpl : ModelEntityImpl, Information {
		internal InformationImpl(int ModelID, int ObjectID, int[] ObjectLocation)
			: base(ModelID, ObjectID, ObjectLocation) {
		}

		public String body() {
			return (String)APIEngine.RunMethod(this, "body", new object[] { });
		}

		public Information body(String text) {
			return (Information)APIEngine.RunMethod(this, "body", new object[] { (int)APIConstants.PLString, text });
		}

		public String title() {
			return (String)APIEngine.RunMethod(this, "title", new object[] { });
		}

		public Information title(String title) {
			return (Information)APIEngine.RunMethod(this, "title", new object[] { (int)APIConstants.PLString, title });
		}

	}

}
