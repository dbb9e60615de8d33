/*
 * Lists Material entries. create accepts a tag alone, a tag and type, or a tag, type and
 * component, and entries can be reordered through IListMove.
 */
using System.Collections.Generic;
using VelteLix.PhysicsPkg;
namespace VelteLix
{
    public interface MaterialList : PropFeatureList<Material>, ModelEntityList<Material>, ModelEntity, PrimitiveModelEntity, IEnumerable<Material>, System.Collections.IEnumerable, IListMove
    {
        Material  create(string tag);
        Material create(string tag, string type);
        Material create(string tag, string type, string component);
    }
}
