using System.Windows.Controls;

namespace IxteTia.Controls
{
    /// <summary>
    /// A panel in a titled frame (a card or a titled group of widgets).
    /// </summary>
    public class BorderPanel : GroupBox
    {
        public object LabelContent
        {
            get { return Header; }
            set { Header = value; }
        }

        /// <summary>
        /// The panel (or the scroll viewer around it) inside the frame.
        /// </summary>
        public object PanelContent
        {
            get { return Content; }
            set { Content = value; }
        }
    }
}
