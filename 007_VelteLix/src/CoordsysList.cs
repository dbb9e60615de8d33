/*
 * Holds Coordsys features under tags. Its create adds a geom string to the tag and type, and
 * IListMove lets entries be moved by tag.
 */
using System.Collections.Generic;
using VelteLix.PhysicsPkg;
namespace VelteLix
{
    public interface CoordsysList : PropFeatureList<PropFeature>, ModelEntityList<PropFeature>, ModelEntity, PrimitiveModelEntity, IEnumerable<PropFeature>, System.Collections.IEnumerable, IListMove
    {
        Coordsys  create(string tag, string geom, string type);
    }
}
