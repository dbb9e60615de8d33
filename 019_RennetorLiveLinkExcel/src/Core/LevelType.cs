namespace Rennetor.LiveLink.Excel.Core
{
    /// <summary>
    /// The levels of a result's solutions: its own solution numbers, and the outer ones of a
    /// sweep; the number picks the solution of a list.
    /// </summary>
    public enum LevelType
    {
        Solnum = 0,
        OuterSolnum = 1
    }
}
