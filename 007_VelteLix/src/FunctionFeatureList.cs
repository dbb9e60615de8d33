/*
 * Lists FunctionFeature entries by tag and operation, and allows reordering through IListMove.
 */
using System.Collections.Generic;
using VelteLix.PhysicsPkg;
namespace VelteLix
{
    public interface FunctionFeatureList : PropFeatureList<PropFeature>, ModelEntityList<PropFeature>, ModelEntity, PrimitiveModelEntity, IEnumerable<PropFeature>, System.Collections.IEnumerable, IListMove
    {
        FunctionFeature create(string tag, string oper);
    }
}
