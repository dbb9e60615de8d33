using Rennetor.Command;

namespace IxteTia.Bridge {

    /// <summary>
    /// Inform the server that a view has been activated or deactivated.
    /// </summary>
    public class ViewActivatedCommand : MainWindowCommand {

        /// <summary>
        /// ViewActivated Command.
        /// </summary>
        /// <param name="mainWindow">Main window</param>
        /// <param name="viewContainer">viewContainer.</param>
        /// <param name="active">active.</param>
        public ViewActivatedCommand(MainWindow mainWindow, string viewContainer, bool active) : base(mainWindow, BridgeCommand.CommandType.SUSPEND) {
            // Uses the SUSPEND command type although it reports activation; the "Active" flag
            // tells activation from deactivation.
            AddParameter("ViewContainer", viewContainer);
            AddParameter("Active", active);
        }

        /// <summary>
        /// Always true: dropped once disposed.
        /// </summary>
        public override bool IgnoreAfterDispose() {
            return true;
        }
    }
}
