using System.Collections.Generic;

namespace Rennetor.NData
{
    /// <summary>
    /// Entries under one name: a menu or a menu's section.
    /// </summary>
    public class NMenuItemContainer : NMenuItem
    {
        /// <summary>
        /// The path of tags from the top menu down to this one.
        /// </summary>
        public string FullName { get; set; }

        public List<NMenuItem> Items { get; set; } = new List<NMenuItem>();
    }
}
