using System.Collections.Generic;

namespace Rennetor.NData
{
    /// <summary>
    /// A list: its values (each shown by its description), the indices selected, and how they are
    /// selected ("SINGLE" or more).
    /// </summary>
    public class NListBox : NWidget
    {
        public List<string> Values { get; set; }

        public List<string> Descriptions { get; set; }

        public int[] Selection { get; set; }

        public string SelectionMode { get; set; }
    }
}
