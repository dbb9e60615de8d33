using System.Collections.Generic;
using Newtonsoft.Json;

namespace Rennetor.NData
{
    /// <summary>
    /// An item of a tree, with its label, icon and children. The JSON names added, removed and moved
    /// items' classes in "Type".
    /// </summary>
    [JsonConverter(typeof(NDataConverter))]
    public class NTreeItem
    {
        public string Tag { get; set; }

        public string DataTag { get; set; }

        public string ToolTip { get; set; }

        public NTreeLabel Label { get; set; }

        public NIcon Icon { get; set; }

        public bool Expanded { get; set; }

        public bool Removable { get; set; }

        /// <summary>
        /// Whether the children are left to be fetched when the item is expanded.
        /// </summary>
        public bool Unloaded { get; set; }

        public List<NTreeItem> Children { get; set; }
    }
}
