/*
 * Lists Group entries created from a tag and a type, and allows reordering through IListMove.
 */
using System.Collections.Generic;
using VelteLix.PhysicsPkg;
namespace VelteLix
{
    public interface GroupList : ModelEntityList<Group>, ModelEntity, PrimitiveModelEntity, IEnumerable<Group>, System.Collections.IEnumerable, IListMove
    {
        Group  create(string tag, string type);
    }
}
