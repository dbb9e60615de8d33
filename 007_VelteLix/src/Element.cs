/*
 * Extends ElemFeature, so an Element keeps field, pos and set navigation and adds geomdim and src
 * sub-lists looked up by prefix.
 */
using VelteLix.PhysicsPkg;
namespace VelteLix
{
    public interface Element : ElemFeature, SelectionEntity, ModelEntity, PrimitiveModelEntity, SelectionContainer, StudyContainer
    {
        ElemFeatureList geomdim();
        ElemFeature geomdim(string prefix);
        ElemFeatureList src();
        ElemFeature src(string prefix);
    }
}
