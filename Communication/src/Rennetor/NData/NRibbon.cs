using System.Collections.Generic;

namespace Rennetor.NData
{
    /// <summary>
    /// The ribbon of a main window: its tabs, and whether it shows the standard menus and the help
    /// button, or replaces the ribbon shown.
    /// </summary>
    public class NRibbon
    {
        public List<NMenu> Tabs { get; set; } = new List<NMenu>();

        public bool ShowStandardMenus { get; set; }

        public bool ShowHelpButton { get; set; }

        public bool ForceNewRibbon { get; set; }
    }
}
