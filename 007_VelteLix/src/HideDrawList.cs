/*
 * Lists HideDraw entries, each created from a name string; the list is itself a
 * SelectionContainer.
 */
using System.Collections.Generic;
using VelteLix.PhysicsPkg;
namespace VelteLix
{
    public interface HideDrawList : ModelEntityList<HideDraw>, ModelEntity, PrimitiveModelEntity, IEnumerable<HideDraw>, System.Collections.IEnumerable, SelectionContainer
    {
        HideDraw create(string name);
    }
}
