/*
 * Declares a result dataset feature that creates child datasets from a tag and an operation. It
 * also exposes run() and createDeformedConfig, which takes the two tag strings gtag and mtag.
 */
using VelteLix.PhysicsPkg;
namespace VelteLix
{
    public interface DatasetFeature : ResultBaseFeature, PropFeature, SelectionEntity, ModelEntity, PrimitiveModelEntity, SelectionContainer
    {
        DatasetFeature create(string tag, string oper);
        void createDeformedConfig(string gtag, string mtag);
        DatasetFeatureList feature();
        DatasetFeature feature(string tag);
        void run();
    }
}
