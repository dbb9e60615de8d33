/*
 * Declares build status shared by geometry and mesh features: isBuilt, status and message.
 * hasError, hasWarning and hasProblem each pair with a string-array list from errors, warnings and
 * problems.
 */
using VelteLix.PhysicsPkg;
namespace VelteLix
{
    public interface GeomMeshFeature : PropFeature, SelectionEntity, ModelEntity, PrimitiveModelEntity, SelectionContainer
    {
        string[] errors();
        bool hasError();
        bool hasProblem();
        bool hasWarning();
        void importData();
        bool isBuilt();
        string message();
        string[] problems();
        string status();
        string[] warnings();
    }
}
