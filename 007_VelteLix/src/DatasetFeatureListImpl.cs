// auto-generated class, do not edit
// revision 5c638de5d80b2a4b259531f7f41b892449afbe7f

using System;
using VelteLix.Engine;

namespace VelteLix {
  public class DatasetFeatureListImpl : PropFeatureListImpl<PropFeature>, DatasetFeatureList {
    internal DatasetFeatureListImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation) {
    }
    
    public DatasetFeature create(string tag, string oper) {
      return (DatasetFeature) APIEngine.RunMethod(this, "create", (Object) (int)APIConstants.PLString, (Object) tag, (Object) (int)APIConstants.PLString, (Object) oper);
    }
    
    public void move(string tag, int newPosition) {
      APIEngine.RunMethod(this, "move", (Object) (int)APIConstants.PLString, (Object) tag, (Object) (int)APIConstants.PLInt, (Object) newPosition);
    }
  }
}
