/*
 * Declares a function feature with the data actions importData, exportData(filename) and
 * discardData, plus functionNames. It has child features by tag, and model(string) returns the
 * feature for chaining.
 */
using VelteLix.PhysicsPkg;
namespace VelteLix
{
    public interface FunctionFeature : PropFeature, SelectionEntity, ModelEntity, PrimitiveModelEntity, SelectionContainer
    {
        FunctionFeature create(string tag, string oper);
        void discardData();
        void exportData(string filename);
        FunctionFeatureList feature();
        FunctionFeature feature(string tag);
        string[] functionNames();
        void importData();
        FunctionFeature model(string model);
    }
}
