/*
 * Declares a field with a field name, a type and a shape array. Each has a getter and a
 * Field-returning overload, while geom() has only a getter.
 */
using VelteLix.PhysicsPkg;
namespace VelteLix
{
    public interface Field : ModelEntity, PrimitiveModelEntity
    {
        string field();
        Field  field(string fname);
        string geom();
        string[] shape();
        Field  shape(string[] shlist);
        string type();
        Field  type(string shlist);
    }
}
