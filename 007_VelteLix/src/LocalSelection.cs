/*
 * Declares a selection that can be read as, or given, a named selection tag.
 */
using VelteLix.PhysicsPkg;
namespace VelteLix
{
    public interface LocalSelection : Selection, AbstractSelection, ModelEntity, PrimitiveModelEntity
    {
        string named();
        LocalSelection named(string selTag);
    }
}
