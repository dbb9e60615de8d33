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
      return (ElemFeature) APIEngine.RunMethod(this, "field", (Object) 0, (Object) name);
    }
    
    public ElemFeatureList pos() {
      return (ElemFeatureList) APIEngine.RunMethod(this, "pos");
    }
    
    public ElemFeature pos(int index) {
      return (ElemFeature) APIEngine.RunMethod(this, "pos", (Object) 5, (Object) index);
    }
    
    public ElemFeature set(string name, string value) {
      return (ElemFeature) APIEngine.RunMethod(this, "set", (Object) 0, (Object) name, (Object) 0, (Object) value);
    }
    
    public ElemFeature set(string name, string[] value) {
      return (ElemFeature) APIEngine.RunMethod(this, "set", (Object) 0, (Object) name, (Object) 1, (Object) value);
    }
    
    public ElemFeature set(string name, string[][] value) {
      return (ElemFeature) APIEngine.RunMethod(this, "set", (Object) 0, (Object) name, (Object) 2, (Object) value);
    }
    
    public string value() {
      return (string) APIEngine.RunMethod(this, "value");
    }
    
    public ElemFeature value(string value) {
      return (ElemFeature) APIEngine.RunMethod(this, "value", (Object) 0, (Object) value);
    }
  }
}
