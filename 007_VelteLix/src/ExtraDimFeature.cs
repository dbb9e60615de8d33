/*
 * Declares an extra-dimension feature; its single member returns a named LocalSelection.
 */
using VelteLix.PhysicsPkg;
namespace VelteLix
{
    public interface ExtraDimFeature : PropFeature, SelectionEntity, ModelEntity, PrimitiveModelEntity, SelectionContainer
    {
        LocalSelection selection(string name);
    }
}
