/*
 * Lists FrameFeature entries created from a tag and a type string.
 */
using System.Collections.Generic;
using VelteLix.PhysicsPkg;
namespace VelteLix
{
    public interface FrameFeatureList : ModelEntityList<FrameFeature>, ModelEntity, PrimitiveModelEntity, IEnumerable<FrameFeature>, System.Collections.IEnumerable
    {
        FrameFeature  create(string tag, string type);
    }
}
