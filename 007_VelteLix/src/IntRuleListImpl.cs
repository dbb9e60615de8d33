/*
 * Creates a rule on the engine from a new tag and a frame tag, sent in that order as two PLString
 * pairs.
 */
using System;

using VelteLix.Engine;


namespace VelteLix {
	public class IntRuleListImpl : ModelEntityListImpl<IntRule>, IntRuleList {
		internal IntRuleListImpl(int ModelID, int ObjectID, int[] ObjectLocation)
			: base(ModelID, ObjectID, ObjectLocation) {
		}

		public IntRule create(String tag, String frameTag) {
			return (IntRule)APIEngine.RunMethod(this, "create", new object[] { (int)APIConstants.PLString, tag, (int)APIConstants.PLString, frameTag });
		}

	}

}
