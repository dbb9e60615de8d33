using System.Collections.Generic;

namespace Rennetor.NData
{
    /// <summary>
    /// A tabbed pane: its tabs (each a container of widgets; their titles come as changes), and
    /// whether every tab is laid out before the pane is shown.
    /// </summary>
    public class NTabbedPane : NWidget
    {
        public List<NWidget> Tabs { get; set; }

        public bool Preload { get; set; }
    }
}
