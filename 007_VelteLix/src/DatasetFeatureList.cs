/*
 * Lists DatasetFeature entries created from a tag and an operation name, and allows reordering by
 * tag through IListMove.
 */
using System.Collections.Generic;
using VelteLix.PhysicsPkg;
namespace VelteLix
{
    public interface DatasetFeatureList : PropFeatureList<PropFeature>, ModelEntityList<PropFeature>, ModelEntity, PrimitiveModelEntity, IEnumerable<PropFeature>, System.Collections.IEnumerable, IListMove
    {
        DatasetFeature create(string tag, string oper);
    }
}
