/*
 * Lists Event entries, each created from a tag and a type string.
 */
using System.Collections.Generic;
using VelteLix.PhysicsPkg;
namespace VelteLix
{
    public interface EventList : ModelEntityList<Event>, ModelEntity, PrimitiveModelEntity, IEnumerable<Event>, System.Collections.IEnumerable
    {
        Event  create(string tag, string type);
    }
}
