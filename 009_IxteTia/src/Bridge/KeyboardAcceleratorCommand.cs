using Rennetor.Command;

namespace IxteTia.Bridge {

    /// <summary>
    /// Send a key that is a keyboard accelerator to the server.
    /// </summary>
    public class KeyboardAcceleratorCommand : MainWindowCommand {

        /// <summary>
        /// Sets the channel: true gives EVENT, false gives CONTROL.
        /// </summary>
        private bool isBlocking; // If true, use sendCommand();

        /// <summary>
        /// KeyboardAccelerator Command.
        /// </summary>
        /// <param name="mainWindow">Main window</param>
        /// <param name="isBlocking">isBlocking</param>
        public KeyboardAcceleratorCommand(MainWindow mainWindow, bool isBlocking) : base(mainWindow, BridgeCommand.CommandType.KEY) {
            this.isBlocking = isBlocking;
        }

        /// <summary>
        /// Get channel
        /// </summary>
        /// <returns>Channel</returns>
        public override BridgeCommand.Channel GetLogicalCommunicationChannel() {
            // Carries no key data of its own here; only the channel differs.
            if (!isBlocking) {
                return BridgeCommand.Channel.CONTROL;
            } else {
                return BridgeCommand.Channel.EVENT;
            }
        }
    }
}
