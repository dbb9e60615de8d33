/*
 * Adds a mesh tag to HideGeom; mesh(tag) uses new to hide an inherited member and return HideMesh.
 */
using VelteLix.PhysicsPkg;
namespace VelteLix
{
    public interface HideMesh : HideGeom, LocalSelection, Selection, AbstractSelection, ModelEntity, PrimitiveModelEntity
    {
        string mesh();
        new HideMesh mesh(string tag);
    }
}
