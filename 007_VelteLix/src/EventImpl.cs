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
      return (Event) APIEngine.RunMethod(this, "condition", (Object) 0, (Object) expr);
    }
    
    public string period() {
      return (string) APIEngine.RunMethod(this, "period");
    }
    
    public Event period(string expr) {
      return (Event) APIEngine.RunMethod(this, "period", (Object) 0, (Object) expr);
    }
    
    public InitList reinit() {
      return (InitList) APIEngine.RunMethod(this, "reinit");
    }
    
    public Init reinit(string tag) {
      return (Init) APIEngine.RunMethod(this, "reinit", (Object) 0, (Object) tag);
    }
    
    public string start() {
      return (string) APIEngine.RunMethod(this, "start");
    }
    
    public Event start(string expr) {
      return (Event) APIEngine.RunMethod(this, "start", (Object) 0, (Object) expr);
    }
  }
}
