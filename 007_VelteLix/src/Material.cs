/*
 * Declares a material with child materials by tag, information items, a materialType string,
 * MaterialModel property groups and an XDLocalSelection.
 */
using VelteLix.PhysicsPkg;
namespace VelteLix
{
    public interface Material : PropFeature, SelectionEntity, ModelEntity, PrimitiveModelEntity, SelectionContainer, StudyContainer
    {
        MaterialList feature();
        Material feature(string tag);
        InformationList info();
        Information info(string name);
        string materialType();
        Material materialType(string name);
        MaterialModelList propertyGroup();
        MaterialModel propertyGroup(string group);
        XDLocalSelection selection();
    }
}
