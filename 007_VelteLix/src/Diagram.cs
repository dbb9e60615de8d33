/*
 * Declares a diagram whose create and feature calls return DiagramFeature children, and whose
 * view() returns its View.
 */
using VelteLix.PhysicsPkg;
namespace VelteLix
{
    public interface Diagram : PropFeature, SelectionEntity, ModelEntity, PrimitiveModelEntity, SelectionContainer
    {
        DiagramFeature create(string tag, string oper);
        DiagramFeatureList feature();
        DiagramFeature feature(string tag);
        View view();
    }
}
