/*
 * Lists MaterialModel groups, each created from a tag and a description.
 */
using System.Collections.Generic;
using VelteLix.PhysicsPkg;
namespace VelteLix
{
    public interface MaterialModelList : ModelEntityList<MaterialModel>, ModelEntity, PrimitiveModelEntity, IEnumerable<MaterialModel>, System.Collections.IEnumerable
    {
        MaterialModel  create(string tag, string descr);
    }
}
