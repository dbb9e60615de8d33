/*
 * Lists GeomObjectSelectionFeature entries. create takes a selection tag and a selection type
 * string.
 */
using System.Collections.Generic;
using VelteLix.PhysicsPkg;
namespace VelteLix
{
    public interface GeomObjectSelectionFeatureList : ModelEntityList<GeomObjectSelectionFeature>, ModelEntity, PrimitiveModelEntity, IEnumerable<GeomObjectSelectionFeature>, System.Collections.IEnumerable
    {
        GeomObjectSelectionFeature  create(string selectionTag, string selectionType);
    }
}
