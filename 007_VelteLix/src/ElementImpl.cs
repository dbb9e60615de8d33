// auto-generated class, do not edit
// revision 5c638de5d80b2a4b259531f7f41b892449afbe7f

using System;
using VelteLix.Engine;

namespace VelteLix {
  public class ElementImpl : ElemFeatureImpl, Element {
    internal ElementImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation) {
    }
    
    public ElemFeatureList geomdim() {
      return (ElemFeatureList) APIEngine.RunMethod(this, "geomdim");
    }
    
    public ElemFeature geomdim(string prefix) {
      return (ElemFeature) APIEngine.RunMethod(this, "geomdim", (Object) (int)APIConstants.PLString, (Object) prefix);
    }
    
    public ElemFeatureList src() {
      return (ElemFeatureList) APIEngine.RunMethod(this, "src");
    }
    
    public ElemFeature src(string prefix) {
      return (ElemFeature) APIEngine.RunMethod(this, "src", (Object) (int)APIConstants.PLString, (Object) prefix);
    }
  }
}
