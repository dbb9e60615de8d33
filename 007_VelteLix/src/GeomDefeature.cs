/*
 * Declares a defeaturing feature; delete and deleteAll each take a tag and return GeomFeature.
 */
using VelteLix.PhysicsPkg;
namespace VelteLix
{
    public interface GeomDefeature : GeomFeature, GeomMeshFeature, PropFeature, SelectionEntity, ModelEntity, PrimitiveModelEntity, SelectionContainer
    {
        GeomFeature delete(string tag);
        GeomFeature deleteAll(string tag);
    }
}
