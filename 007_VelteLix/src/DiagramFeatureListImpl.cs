// auto-generated class, do not edit
// revision 5c638de5d80b2a4b259531f7f41b892449afbe7f

using System;
using VelteLix.Engine;

namespace VelteLix {
  public class DiagramFeatureListImpl : PropFeatureListImpl<PropFeature>, DiagramFeatureList {
    internal DiagramFeatureListImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation) {
    }
    
    public DiagramFeature create(string tag, string oper) {
      return (DiagramFeature) APIEngine.RunMethod(this, "create", (Object) (int)APIConstants.PLString, (Object) tag, (Object) (int)APIConstants.PLString, (Object) oper);
    }
  }
}
