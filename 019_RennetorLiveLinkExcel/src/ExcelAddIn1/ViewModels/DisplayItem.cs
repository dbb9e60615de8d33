using ExcelAddIn1.Interfaces;

namespace ExcelAddIn1.ViewModels
{
    /// <summary>
    /// An entry of a selection list: what is shown, the value it stands for, and whether it is chosen.
    /// </summary>
    public class DisplayItem : IDisplayItem
    {
        public string Value { get; set; }

        public string Label { get; set; }

        public bool IsSelected { get; set; }
    }
}
