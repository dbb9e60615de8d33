/*
 * Declares an integration rule feature with an int order getter and a void setter.
 */
using VelteLix.PhysicsPkg;
namespace VelteLix
{
    public interface IntRuleFeature : ModelEntity, PrimitiveModelEntity, StudyContainer
    {
        int order();
        void order(int gporder);
    }
}
