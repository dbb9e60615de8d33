/*
 * Declares a table of named expressions keyed by var. set takes a string or double expression,
 * optionally with a description, and get and descr read values back. varnames lists the names, and
 * each mutator returns ExpressionBase for chaining.
 */
using VelteLix.PhysicsPkg;
namespace VelteLix
{
    public interface ExpressionBase : ModelEntity, PrimitiveModelEntity
    {
        ExpressionBase clear();
        string descr(string var);
        ExpressionBase descr(string var, string descr);
        string get(string var);
        ExpressionBase remove(string var);
        ExpressionBase rename(string oldName, string newName);
        ExpressionBase set(string var, string expr);
        ExpressionBase set(string var, double expr);
        ExpressionBase set(string var, string expr, string descr);
        ExpressionBase set(string var, double expr, string descr);
        string[] varnames();
    }
}
