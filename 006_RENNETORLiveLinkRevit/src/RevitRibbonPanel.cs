/*
 * Adapts a Revit ribbon panel to the link's panel interface, forwarding the title and added
 * buttons.
 */
namespace RENNETOR.LiveLink.Revit
{
    using Autodesk.Revit.UI;
    using RENNETOR.LiveLink.Revit.Interfaces;

    public class RevitRibbonPanel : IRibbonPanel
    {
        private readonly RibbonPanel ribbonPanel;

        public RevitRibbonPanel(RibbonPanel ribbonPanel)
        {
            this.ribbonPanel = ribbonPanel;
        }

        public string Title
        {
            set { ribbonPanel.Title = value; }
        }

        public void AddItem(IPushButtonData pushButton)
        {
            // Only RevitPushButtonData works here; any other IPushButtonData fails the cast.
            ribbonPanel.AddItem(((RevitPushButtonData)pushButton).PushButtonData);
        }
    }
}
