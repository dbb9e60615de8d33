/*
 * Declares an integration rule tied to a frame tag, holding IntRuleFeature children by tag.
 */
using VelteLix.PhysicsPkg;
namespace VelteLix
{
    public interface IntRule : ModelEntity, PrimitiveModelEntity
    {
        IntRuleFeature create(string tag);
        IntRuleFeatureList feature();
        IntRuleFeature feature(string tag);
        string frame();
        IntRule frame(string frameTag);
    }
}
