// auto-generated class, do not edit
// revision 5c638de5d80b2a4b259531f7f41b892449afbe7f

using System;
using VelteLix.Engine;

namespace VelteLix {
  public class GeomObjectSelectionFeatureImpl : GeomObjectSelectionImpl, GeomObjectSelectionFeature {
    internal GeomObjectSelectionFeatureImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation) {
    }
    
    public bool show() {
      return (bool) APIEngine.RunMethod(this, "show");
    }
    
    public GeomObjectSelectionFeature show(bool newShow) {
      return (GeomObjectSelectionFeature) APIEngine.RunMethod(this, "show", (Object) (int)APIConstants.PLBoolean, (Object) newShow);
    }
  }
}
