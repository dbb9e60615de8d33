using System.Collections.Generic;
using Rennetor.Command;

namespace IxteTia.Bridge {

    /// <summary>
    /// A command to open a new window. 
    /// </summary>
    public class NewSecondaryWindowCommand : MainWindowCommand {

        public override bool WillOpenNewDesktop {
            get { return true; }
        }

        /// <summary>
        /// Callback function at the RENNETOR application to open a new window.
        /// </summary>
        /// <param name="mainWindow">Main window</param>
        /// <param name="windowType">window type</param>
        /// <param name="openViews">From the window manager. They should be opened in this order</param>
        public NewSecondaryWindowCommand(MainWindow mainWindow, string windowType, List<string> openViews) : base(mainWindow, BridgeCommand.CommandType.NEW_SECONDARY_DESKTOP) {
            AddParameter("WindowType", windowType);
            // A null list leaves out "OpenViews"; the array keeps the order given, which is the
            // order the views should open in.
            if (openViews != null) {
                AddParameter("OpenViews", openViews.ToArray());
            }
        }
    }
}
