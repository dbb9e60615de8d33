/*
 * Lists Cpl features. The two create overloads differ only by a trailing geom argument, and
 * entries can be reordered through IListMove.move.
 */
using System.Collections.Generic;
using VelteLix.PhysicsPkg;
namespace VelteLix
{
    public interface CplList : PropFeatureList<PropFeature>, ModelEntityList<PropFeature>, ModelEntity, PrimitiveModelEntity, IEnumerable<PropFeature>, System.Collections.IEnumerable, IListMove
    {
        Cpl create(string tag, string type);
        Cpl create(string tag, string type, string geom);
    }
}
