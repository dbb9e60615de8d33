/*
 * Lists ExtraDimFeature entries created from a tag and a type, and allows reordering by tag
 * through IListMove.
 */
using System.Collections.Generic;
using VelteLix.PhysicsPkg;
namespace VelteLix
{
    public interface ExtraDimList : PropFeatureList<PropFeature>, ModelEntityList<PropFeature>, ModelEntity, PrimitiveModelEntity, IEnumerable<PropFeature>, System.Collections.IEnumerable, IListMove
    {
        ExtraDimFeature create(string tag, string type);
    }
}
