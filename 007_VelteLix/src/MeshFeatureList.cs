/*
 * Lists MeshFeature entries created from a tag and an operation, and allows reordering through
 * IListMove.
 */
using System.Collections.Generic;
using VelteLix.PhysicsPkg;
namespace VelteLix
{
    public interface MeshFeatureList : PropFeatureList<PropFeature>, ModelEntityList<PropFeature>, ModelEntity, PrimitiveModelEntity, IEnumerable<PropFeature>, System.Collections.IEnumerable, IListMove
    {
        MeshFeature create(string tag, string oper);
    }
}
