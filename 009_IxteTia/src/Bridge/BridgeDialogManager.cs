using System.Collections.Generic;

using Rennetor.NData;

namespace IxteTia.Bridge
{
    /// <summary>
    /// An abstract base class for the different clients handling server dialog requests.
    /// </summary>
	public abstract class BridgeDialogManager
	{ 
        /// <summary>
        /// The widgetChanges are the pending widget updates, which an implementation may apply to
        /// the dialog before it shows.
        /// </summary>
        public abstract void HandleClientDialog(DialogViewWindow dialog, NDialogContent dialogContent, List<NWidgetChange> widgetChanges);
    }   
}
