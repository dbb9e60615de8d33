/*
 * Lists HideMesh selections, each created from a tag.
 */
using System.Collections.Generic;
using VelteLix.PhysicsPkg;
namespace VelteLix
{
    public interface HideMeshList : ModelEntityList<HideMesh>, ModelEntity, PrimitiveModelEntity, IEnumerable<HideMesh>, System.Collections.IEnumerable, SelectionContainer
    {
        HideMesh  create(string tag);
    }
}
