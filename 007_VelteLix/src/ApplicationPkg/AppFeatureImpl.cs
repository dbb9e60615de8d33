/*
 * Wraps a remote feature handle whose operations are each forwarded by name through
 * APIEngine.RunMethod, and inherits its property and selection access from PropFeatureImpl.
 */
using System;
using VelteLix.Engine;

namespace VelteLix.ApplicationPkg
{
    public class AppFeatureImpl : PropFeatureImpl, AppFeature
    {
        internal AppFeatureImpl(int ModelID, int ObjectID, int[] ObjectLocation)
            : base(ModelID, ObjectID, ObjectLocation)
        { }

    public AppFeature create(string tag, string oper) {
      	// Arguments go as type-code/value pairs; create and feature(tag) return a single feature,
      	// while feature() returns a list.
      	return (AppFeature) APIEngine.RunMethod(this, "create", new Object[]{(int)APIConstants.PLString, tag, (int)APIConstants.PLString, oper});
    }

    public AppFeatureList feature() {
      	return (AppFeatureList) APIEngine.RunMethod(this, "feature", new Object[]{});
    }

    public AppFeature feature(string tag) {
      	return (AppFeature) APIEngine.RunMethod(this, "feature", new Object[]{(int)APIConstants.PLString, tag});
    }

    public void run(string action) {
      	APIEngine.RunMethod(this, "run", new Object[]{(int)APIConstants.PLString, action});
    }
    }
}
