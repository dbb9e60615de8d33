/*
 * Declares a coordinate system entity. create(tag, type) and feature(tag) return child Coordsys
 * objects by tag, and feature() returns the whole CoordsysList. isLinear and isOrthonormal report
 * two boolean properties.
 */
using VelteLix.PhysicsPkg;
namespace VelteLix
{
    public interface Coordsys : PropFeature, SelectionEntity, ModelEntity, PrimitiveModelEntity, SelectionContainer
    {
        string[] coord();
        Coordsys  create(string tag, string type);
        CoordsysList feature();
        Coordsys  feature(string tag);
        FeatureInfoList featureInfo();
        FeatureInfo featureInfo(string tag);
        bool isLinear();
        bool isOrthonormal();
    }
}
