/*
 * Declares a group with a type string and a paramName, which has a getter and a Group-returning
 * overload.
 */
using VelteLix.PhysicsPkg;
namespace VelteLix
{
    public interface Group : ModelEntity, PrimitiveModelEntity
    {
        string paramName();
        Group paramName(string name);
        string type();
    }
}
