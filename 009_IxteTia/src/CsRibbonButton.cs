using System.Windows.Controls.Ribbon;

namespace IxteTia
{
    /// <summary>
    /// CsRibbonButton
    /// </summary>
    public class CsRibbonButton : RibbonButton
    {
        /// <summary>
        /// BlockWithGUI
        /// </summary>
        public bool BlockWithGUI { get; set; }

        /// <summary>
        /// The size the server asks for ("LARGE" and so on).
        /// </summary>
        public string ControlSize { get; set; }

        public CsRibbonButton()
        {
            this.BlockWithGUI = true;
        }
    }
}
