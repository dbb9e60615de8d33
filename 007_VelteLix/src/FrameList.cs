/*
 * Lists Frame entries, each created from a tag and a geometry tag.
 */
using System.Collections.Generic;
using VelteLix.PhysicsPkg;
namespace VelteLix
{
    public interface FrameList : ModelEntityList<Frame>, ModelEntity, PrimitiveModelEntity, IEnumerable<Frame>, System.Collections.IEnumerable
    {
        Frame  create(string tag, string geom);
    }
}
