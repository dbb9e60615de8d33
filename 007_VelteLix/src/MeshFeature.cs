/*
 * Declares a mesh feature with child features by tag, problem features, a MeshSelection, and the
 * expand and importData actions. selection(name) is marked new, hiding an inherited member, and
 * returns LocalSelection.
 */
using VelteLix.PhysicsPkg;
namespace VelteLix
{
    public interface MeshFeature : GeomMeshFeature, PropFeature, SelectionEntity, ModelEntity, PrimitiveModelEntity, SelectionContainer
    {
        MeshFeature create(string tag, string oper);
        void expand();
        MeshFeatureList feature();
        MeshFeature feature(string tag);
        void importData();
        MeshProblemFeatureList problem();
        MeshProblemFeature problem(string tag);
        MeshSelection selection();
        new LocalSelection selection(string name);
    }
}
