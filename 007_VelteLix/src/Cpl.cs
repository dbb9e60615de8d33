/*
 * Declares a Cpl feature that creates and looks up child Cpl entries by tag, returns a
 * LocalSelection for a given name, and reports its type string.
 */
using VelteLix.PhysicsPkg;
namespace VelteLix
{
    public interface Cpl : PropFeature, SelectionEntity, ModelEntity, PrimitiveModelEntity, SelectionContainer
    {
        Cpl create(string tag, string oper);
        CplList feature();
        Cpl feature(string tag);
        LocalSelection selection(string name);
        string type();
    }
}
