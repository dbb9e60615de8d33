// auto-generated class, do not edit
// revision 5c638de5d80b2a4b259531f7f41b892449afbe7f

using System;
using VelteLix.Engine;

namespace VelteLix {
  public class ElemFeatureListImpl : ModelEntityListImpl<ElemFeature>, ElemFeatureList {
    internal ElemFeatureListImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation) {
    }
    
    public ElemFeature create(string type) {
      return (ElemFeature) APIEngine.RunMethod(this, "create", (Object) (int)APIConstants.PLString, (Object) type);
    }
    
    public ElemFeature create(string tag, string type) {
      return (ElemFeature) APIEngine.RunMethod(this, "create", (Object) (int)APIConstants.PLString, (Object) tag, (Object) (int)APIConstants.PLString, (Object) type);
    }
  }
}
