/*
 * Lists GeomFeature entries. createAfter adds a third tag, positionTag, which create does not
 * take.
 */
using System.Collections.Generic;
using VelteLix.PhysicsPkg;
namespace VelteLix
{
    public interface GeomFeatureList : PropFeatureList<PropFeature>, ModelEntityList<PropFeature>, ModelEntity, PrimitiveModelEntity, IEnumerable<PropFeature>, System.Collections.IEnumerable, IListMove
    {
        GeomFeature  create(string featureTag, string featureType);
        GeomFeature createAfter(string featureTag, string featureType, string positionTag);
    }
}
