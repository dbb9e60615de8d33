/*
 * Declares the single move(tag, newPosition) that reorderable lists implement.
 */
namespace VelteLix
{
    public interface IListMove
    {
        void move(string tag, int newPosition);
    }
}
