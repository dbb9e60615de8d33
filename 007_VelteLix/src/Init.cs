/*
 * Declares initial values as an ExpressionBase with an XDLocalSelection from selection().
 */
using VelteLix.PhysicsPkg;
namespace VelteLix
{
    public interface Init : ExpressionEntity, SelectionEntity, SelectionContainer, StudyContainer, ExpressionBase, ModelEntity, PrimitiveModelEntity
    {
        XDLocalSelection selection();
    }
}
