// auto-generated class, do not edit
// revision 5c638de5d80b2a4b259531f7f41b892449afbe7f

using System;
using VelteLix.Engine;

namespace VelteLix {
  public class ElemFeatureImpl : SelectionEntityImpl, ElemFeature {
    internal ElemFeatureImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation) {
    }
    
    public ElemFeatureList field() {
      return (ElemFeatureList) APIEngine.RunMethod(this, "field");
    }
    
    public ElemFeature field(string name) {
      return (ElemFeature) APIEngine.RunMethod(this, "field", (Object) (int)APIConstants.PLString, (Object) name);
    }
    
    public ElemFeatureList pos() {
      return (ElemFeatureList) APIEngine.RunMethod(this, "pos");
    }
    
    public ElemFeature pos(int index) {
      return (ElemFeature) APIEngine.RunMethod(this, "pos", (Object) (int)APIConstants.PLInt, (Object) index);
    }
    
    public ElemFeature set(string name, string value) {
      return (ElemFeature) APIEngine.RunMethod(this, "set", (Object) (int)APIConstants.PLString, (Object) name, (Object) (int)APIConstants.PLString, (Object) value);
    }
    
    public ElemFeature set(string name, string[] value) {
      return (ElemFeature) APIEngine.RunMethod(this, "set", (Object) (int)APIConstants.PLString, (Object) name, (Object) (int)APIConstants.PLStringVector, (Object) value);
    }
    
    public ElemFeature set(string name, string[][] value) {
      return (ElemFeature) APIEngine.RunMethod(this, "set", (Object) (int)APIConstants.PLString, (Object) name, (Object) (int)APIConstants.PLStringMatrix, (Object) value);
    }
    
    public string value() {
      return (string) APIEngine.RunMethod(this, "value");
    }
    
    public ElemFeature value(string value) {
      return (ElemFeature) APIEngine.RunMethod(this, "value", (Object) (int)APIConstants.PLString, (Object) value);
    }
  }
}
