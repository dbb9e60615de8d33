/*
 * Lists Field entries, each created from a tag and a field name.
 */
using System.Collections.Generic;
using VelteLix.PhysicsPkg;
namespace VelteLix
{
    public interface FieldList : ModelEntityList<Field>, ModelEntity, PrimitiveModelEntity, IEnumerable<Field>, System.Collections.IEnumerable
    {
        Field  create(string tag, string fieldname);
    }
}
