using System.Windows.Controls.Ribbon;

namespace IxteTia
{
    /// <summary>
    /// CsRibbonToggleButton
    /// </summary>
    public class CsRibbonToggleButton : RibbonToggleButton
    {
        /// <summary>
        /// BlockWithGUI
        /// </summary>
        public bool BlockWithGUI { get; set; }

        /// <summary>
        /// The size the server asks for ("LARGE" and so on).
        /// </summary>
        public string ControlSize { get; set; }

        public CsRibbonToggleButton()
        {
            this.BlockWithGUI = true;
        }
    }
}
