/*
 * Lists HideGeom selections created by tag; the list is itself a SelectionContainer.
 */
using System.Collections.Generic;
using VelteLix.PhysicsPkg;
namespace VelteLix
{
    public interface HideGeomList : ModelEntityList<HideGeom>, ModelEntity, PrimitiveModelEntity, IEnumerable<HideGeom>, System.Collections.IEnumerable, SelectionContainer
    {
        HideGeom create(string tag);
    }
}
