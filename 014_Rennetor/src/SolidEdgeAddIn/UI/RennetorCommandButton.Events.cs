using System;
using SolidEdgeFramework;

namespace SolidEdgeAddIn.UI
{
    public partial class RennetorCommandButton
    {
        /// <summary>
        /// A click runs the button's command; each refresh of the CAD program's UI puts back the
        /// button's stored enabled state.
        /// </summary>
        private void AddButtonEventHandlers(DISECommandBarButtonEvents_Event buttonEvents, Action buttonClickAction)
        {
            buttonEvents.Click += new DISECommandBarButtonEvents_ClickEventHandler(buttonClickAction);
            buttonEvents.UpdateUI += new DISECommandBarButtonEvents_UpdateUIEventHandler(buttonEvent_UpdateUI);
        }
    }
}
