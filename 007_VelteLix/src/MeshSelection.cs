/*
 * Declares a selection with a mesh tag and a remaining mode, entered by remaining() and tested by
 * isRemaining().
 */
using VelteLix.PhysicsPkg;
namespace VelteLix
{
    public interface MeshSelection : LocalSelection, Selection, AbstractSelection, ModelEntity, PrimitiveModelEntity
    {
        bool isRemaining();
        string mesh();
        MeshSelection mesh(string tag);
        void remaining();
    }
}
