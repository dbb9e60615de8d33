/*
 * Describes one list entry as two strings plus a read-write flag that marks whether the entry is
 * selected.
 */
namespace ExcelAddIn1.Interfaces
{
    public interface IDisplayItem
    {
        string Value { get; set; }
        string Label { get; set; }
        bool IsSelected { get; set; }
    }
}
