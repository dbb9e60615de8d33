/*
 * Lists MeshSequence objects, each created from a tag and a geometry tag gtag, with clearMeshes
 * and run acting on the list.
 */
using System.Collections.Generic;
using VelteLix.PhysicsPkg;
namespace VelteLix
{
    public interface MeshList : ModelEntityList<MeshSequence>, ModelEntity, PrimitiveModelEntity, IEnumerable<MeshSequence>, System.Collections.IEnumerable, IListMove
    {
        void clearMeshes();
        MeshSequence  create(string tag, string gtag);
        void run();
    }
}
