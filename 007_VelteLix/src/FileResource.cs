/*
 * Declares a file resource with archive and resource names, each read by a string getter and given
 * through a void overload.
 */
using VelteLix.PhysicsPkg;
namespace VelteLix
{
    public interface FileResource : ModelEntity, PrimitiveModelEntity
    {
        string archive();
        void archive(string name);
        string resource();
        void resource(string name);
    }
}
