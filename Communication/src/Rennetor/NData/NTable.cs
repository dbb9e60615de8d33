using System.Collections.Generic;

namespace Rennetor.NData
{
    /// <summary>
    /// A table: its columns (header, the kind of their cells - TEXT, BOOLEAN, CHOICE or IMAGE - and
    /// whether they can be edited), its rows of cell values, and how rows are selected ("SINGLE"
    /// or more).
    /// </summary>
    public class NTable : NWidget
    {
        public List<string> Headers { get; set; }

        public List<string> ColumnTypes { get; set; }

        public bool[] EditableColumns { get; set; }

        public string[][] Content { get; set; }

        public string SelectionMode { get; set; }
    }
}
