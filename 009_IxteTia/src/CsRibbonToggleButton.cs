using System.Windows.Controls.Ribbon;

namespace IxteTia
{
    public class CsRibbonToggleButton : RibbonToggleButton
    {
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
