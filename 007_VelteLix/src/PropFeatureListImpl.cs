/*
 * Adds creation to a remote list of property features; everything else, including lazy
 * enumeration, comes from ModelEntityListImpl.
 */
using System;
using VelteLix.Engine;

namespace VelteLix
{
    public class PropFeatureListImpl<T> : ModelEntityListImpl<T>, PropFeatureList<T>
    {
        internal PropFeatureListImpl(int ModelID, int ObjectID, int[] ObjectLocation)
            : base(ModelID, ObjectID, ObjectLocation)
        { }

    public VelteLix.PropFeature create(string tag, string oper) {
      	// Returns a single PropFeature rather than T.
      	return (VelteLix.PropFeature) APIEngine.RunMethod(this, "create", new Object[]{(int)APIConstants.PLString, tag, (int)APIConstants.PLString, oper});
    }
    }
}
