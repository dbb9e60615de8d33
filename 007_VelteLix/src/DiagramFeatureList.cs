/*
 * Lists DiagramFeature entries by tag and operation. Unlike CoordsysList and CplList, it does not
 * implement IListMove, so it declares no move.
 */
using System.Collections.Generic;
using VelteLix.PhysicsPkg;
namespace VelteLix
{
    public interface DiagramFeatureList : PropFeatureList<PropFeature>, ModelEntityList<PropFeature>, ModelEntity, PrimitiveModelEntity, IEnumerable<PropFeature>, System.Collections.IEnumerable
    {
        DiagramFeature create(string tag, string oper);
    }
}
