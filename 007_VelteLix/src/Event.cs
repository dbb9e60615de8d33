/*
 * Declares an event with condition, period and start expressions. Each has a no-argument string
 * getter and a one-argument overload that returns the Event for chaining, and reinit gives Init
 * entries.
 */
using VelteLix.PhysicsPkg;
namespace VelteLix
{
    public interface Event : ModelEntity, PrimitiveModelEntity
    {
        string condition();
        Event condition(string expr);
        string period();
        Event period(string expr);
        InitList reinit();
        Init  reinit(string tag);
        string start();
        Event start(string expr);
    }
}
