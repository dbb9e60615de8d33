using System.Collections.Generic;

namespace Rennetor.NData
{
    /// <summary>
    /// A tree widget: its items and how they are selected ("SINGLE" or more).
    /// </summary>
    public class NTree : NWidget
    {
        public List<NTreeItem> Children { get; set; }

        public string SelectionMode { get; set; }
    }
}
