/*
 * Extends LocalSelection with mesh-control entities. add, remove and set take params int arrays
 * and return HideGeom. meshControlEntities reads them per dimension, optionally for a mesh string.
 */
using VelteLix.PhysicsPkg;
namespace VelteLix
{
    public interface HideGeom : LocalSelection, Selection, AbstractSelection, ModelEntity, PrimitiveModelEntity
    {
        HideGeom addMeshControl(params int[] entities);
        int[] meshControlEntities(int dim);
        int[] meshControlEntities(string mesh, int dim);
        HideGeom removeMeshControl(params int[] entities);
        HideGeom setMeshControl(params int[] entities);
    }
}
