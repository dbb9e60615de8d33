/*
 * Declares an information item with body and title text, each with a getter and an
 * Information-returning overload.
 */
using VelteLix.PhysicsPkg;
namespace VelteLix
{
    public interface Information : ModelEntity, PrimitiveModelEntity
    {
        string body();
        Information body(string text);
        string title();
        Information title(string title);
    }
}
