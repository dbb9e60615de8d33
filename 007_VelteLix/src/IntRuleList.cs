/*
 * Lists IntRule entries, each created from a tag and a frame tag.
 */
using System.Collections.Generic;
using VelteLix.PhysicsPkg;
namespace VelteLix
{
    public interface IntRuleList : ModelEntityList<IntRule>, ModelEntity, PrimitiveModelEntity, IEnumerable<IntRule>, System.Collections.IEnumerable
    {
        IntRule  create(string tag, string frameTag);
    }
}
