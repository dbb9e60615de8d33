/*
 * Declares a history with enable and disable calls and a complete flag that is read and given
 * separately.
 */
using VelteLix.PhysicsPkg;
namespace VelteLix
{
    public interface History : ModelEntity, PrimitiveModelEntity
    {
        void complete(bool isComplete);
        void disable();
        void enable();
        bool isComplete();
    }
}
