using Rennetor.Command;

namespace IxteTia.Bridge {

    /// <summary>
    /// Inform the server that we've lost the license and should save document.
    /// </summary>
    public class SaveOnLicenseConnectionLostCommand : MainWindowCommand {

        /// <summary>
        /// Decides both the channel and the "SeparateThread" flag, so the two always agree: a
        /// blocking send goes on EVENT without a separate thread.
        /// </summary>
        private bool blocking;

        /// <summary>
        /// SaveOnLicenseConnectionLostCommand Command.
        /// </summary>
        /// <param name="mainWindow">Main window</param>
        /// <param name="blocking">blocking.</param>
        public SaveOnLicenseConnectionLostCommand(MainWindow mainWindow, bool blocking) : base(mainWindow, BridgeCommand.CommandType.SAVE_ON_LOST_CONNECTION) {
            this.blocking = blocking;
            // Sent inverted: a non-blocking request asks the server to save on a separate thread.
            AddParameter("SeparateThread", !blocking);
        }

        /// <summary>
        /// Get channel
        /// </summary>
        /// <returns>ControlChannel</returns>
        public override BridgeCommand.Channel GetLogicalCommunicationChannel() {
            // Non-blocking requests go on CONTROL, blocking ones on EVENT, matching the parameter
            // set in the constructor.
            if (!blocking) {
                return BridgeCommand.Channel.CONTROL;
            } else {
                return BridgeCommand.Channel.EVENT;
            }
        }
    }
}
