/*
 * Lists Element objects by tag, each created from a tag and a type string.
 */
using System.Collections.Generic;
using VelteLix.PhysicsPkg;
namespace VelteLix
{
    public interface ElemList : ModelEntityList<Element>, ModelEntity, PrimitiveModelEntity, IEnumerable<Element>, System.Collections.IEnumerable
    {
        Element  create(string tag, string type);
    }
}
