using Rennetor.Command;
using Rennetor.Logging;

namespace IxteTia.Bridge {
    /// <summary>
    /// A command telling the server to close the plotting window and release the corresponding
    /// server resources.
    /// </summary>
    public class DisconnectGraphicsCommand : BridgeCommand {
        
        /// <summary>
        /// Disconnect graphics command.
        /// </summary>
        public DisconnectGraphicsCommand() : base(BridgeCommand.CommandType.DISCONNECT_GRAPHICS_REQUEST) {
            // Logged on creation so that disconnect requests can be traced in the client log.
            Logger.Log("Create DisconnectGraphicsCommand in WPF Client");
        }
    }
}
