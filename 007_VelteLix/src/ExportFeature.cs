/*
 * Declares an export feature with child features by tag, a run() action and showFrame(). It shares
 * the ResultBaseFeature base with DatasetFeature.
 */
using VelteLix.PhysicsPkg;
namespace VelteLix
{
    public interface ExportFeature : ResultBaseFeature, PropFeature, SelectionEntity, ModelEntity, PrimitiveModelEntity, SelectionContainer
    {
        ExportFeature create(string tag, string oper);
        ExportFeatureList feature();
        ExportFeature feature(string tag);
        void run();
        void showFrame();
    }
}
