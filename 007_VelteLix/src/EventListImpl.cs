// auto-generated class, do not edit
// revision 5c638de5d80b2a4b259531f7f41b892449afbe7f

using System;
using VelteLix.Engine;

namespace VelteLix {
  public class EventListImpl : ModelEntityListImpl<Event>, EventList {
    internal EventListImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation) {
    }
    
    public Event create(string tag, string type) {
      return (Event) APIEngine.RunMethod(this, "create", (Object) (int)APIConstants.PLString, (Object) tag, (Object) (int)APIConstants.PLString, (Object) type);
    }
  }
}
