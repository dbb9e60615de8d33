using System.Windows.Controls.Ribbon;

namespace IxteTia
{
    /// <summary>
    /// A button of the ribbon's quick access toolbar; its text is the button's label (shown as its
    /// tooltip there).
    /// </summary>
    public class RibbonToolBarButton : RibbonButton
    {
        public string Text
        {
            get { return Label; }
            set
            {
                Label = value;
                ToolTipTitle = value;
            }
        }
    }
}
