// auto-generated class, do not edit
// revision 5c638de5d80b2a4b259531f7f41b892449afbe7f

using System;
using VelteLix.Engine;

namespace VelteLix {
  public class DatasetFeatureImpl : ResultBaseFeatureImpl, DatasetFeature {
    internal DatasetFeatureImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation) {
    }
    
    public DatasetFeature create(string tag, string oper) {
      return (DatasetFeature) APIEngine.RunMethod(this, "create", (Object) (int)APIConstants.PLString, (Object) tag, (Object) (int)APIConstants.PLString, (Object) oper);
    }
    
    public void createDeformedConfig(string gtag, string mtag) {
      APIEngine.RunMethod(this, "createDeformedConfig", (Object) (int)APIConstants.PLString, (Object) gtag, (Object) (int)APIConstants.PLString, (Object) mtag);
    }
    
    public DatasetFeatureList feature() {
      return (DatasetFeatureList) APIEngine.RunMethod(this, "feature");
    }
    
    public DatasetFeature feature(string tag) {
      return (DatasetFeature) APIEngine.RunMethod(this, "feature", (Object) (int)APIConstants.PLString, (Object) tag);
    }
    
    public void run() {
      APIEngine.RunMethod(this, "run");
    }
  }
}
