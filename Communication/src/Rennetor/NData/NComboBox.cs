using System.Collections.Generic;

namespace Rennetor.NData
{
    /// <summary>
    /// A combo box: its values (each shown by its description), the value selected, and whether
    /// a value may be typed in.
    /// </summary>
    public class NComboBox : NWidget
    {
        public List<string> Values { get; set; }

        public List<string> Descriptions { get; set; }

        public string Value { get; set; }

        public bool IsEditable { get; set; }
    }
}
