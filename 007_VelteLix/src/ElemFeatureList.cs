/*
 * Lists ElemFeature nodes. create takes either a type alone or a tag plus a type.
 */
using System.Collections.Generic;
using VelteLix.PhysicsPkg;
namespace VelteLix
{
    public interface ElemFeatureList : ModelEntityList<ElemFeature>, ModelEntity, PrimitiveModelEntity, IEnumerable<ElemFeature>, System.Collections.IEnumerable
    {
        ElemFeature  create(string type);
        ElemFeature  create(string tag, string type);
    }
}
