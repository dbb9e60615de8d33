// auto-generated class, do not edit
// revision 5c638de5d80b2a4b259531f7f41b892449afbe7f

using System;
using VelteLix.Engine;

namespace VelteLix {
  public class EventImpl : ModelEntityImpl, Event {
    internal EventImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation) {
    }
    
    public string condition() {
      return (string) APIEngine.RunMethod(this, "condition");
    }
    
    public Event condition(string expr) {
      return (Event) APIEngine.RunMethod(this, "condition", (Object) (int)APIConstants.PLString, (Object) expr);
    }
    
    public string period() {
      return (string) APIEngine.RunMethod(this, "period");
    }
    
    public Event period(string expr) {
      return (Event) APIEngine.RunMethod(this, "period", (Object) (int)APIConstants.PLString, (Object) expr);
    }
    
    public InitList reinit() {
      return (InitList) APIEngine.RunMethod(this, "reinit");
    }
    
    public Init reinit(string tag) {
      return (Init) APIEngine.RunMethod(this, "reinit", (Object) (int)APIConstants.PLString, (Object) tag);
    }
    
    public string start() {
      return (string) APIEngine.RunMethod(this, "start");
    }
    
    public Event start(string expr) {
      return (Event) APIEngine.RunMethod(this, "start", (Object) (int)APIConstants.PLString, (Object) expr);
    }
  }
}
