/*
 * Forwards feature creation, feature lookup and frame-tag access for a rule to the engine.
 * Overloads share one engine method name and differ only in the typed arguments they send. For
 * example, feature() is cast to a whole IntRuleFeatureList, while feature(tag) is cast to one
 * IntRuleFeature.
 */
using System;

using VelteLix.Engine;


namespace VelteLix {
	public class IntRuleImpl : ModelEntityImpl, IntRule {
		internal IntRuleImpl(int ModelID, int ObjectID, int[] ObjectLocation)
			: base(ModelID, ObjectID, ObjectLocation) {
		}

		public IntRuleFeature create(String tag) {
			return (IntRuleFeature)APIEngine.RunMethod(this, "create", new object[] { (int)APIConstants.PLString, tag });
		}

		public IntRuleFeatureList feature() {
			return (IntRuleFeatureList)APIEngine.RunMethod(this, "feature", new object[] { });
		}

		public IntRuleFeature feature(String tag) {
			return (IntRuleFeature)APIEngine.RunMethod(this, "feature", new object[] { (int)APIConstants.PLString, tag });
		}

		public String frame() {
			return (String)APIEngine.RunMethod(this, "frame", new object[] { });
		}

		/// <summary>
		/// The frame tag is sent as a PLString, and the reply is cast to IntRule rather than
		/// String.
		/// </summary>
		public IntRule frame(String frameTag) {
			return (IntRule)APIEngine.RunMethod(this, "frame", new object[] { (int)APIConstants.PLString, frameTag });
		}

	}

}
