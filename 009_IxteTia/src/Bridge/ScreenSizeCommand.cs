using Rennetor.Command;

namespace IxteTia.Bridge {

    /// <summary>
    /// Inform the server of the size of the screen.
    /// </summary>
    public class ScreenSizeCommand : MainWindowCommand {
        
        /// <summary>
        /// Screen size Command.
        /// </summary>
        /// <param name="mainWindow">Main window</param>
        /// <param name="width">Screen width</param>
        /// <param name="height">Screen height</param>
        public ScreenSizeCommand(MainWindow mainWindow, int width, int height) : base(mainWindow, BridgeCommand.CommandType.SCREEN_SIZE) {
            // Width and height travel together as one two-element array, width first, so the
            // server must read index 0 as width.
            AddParameter("ScreenSize", new int[]{width, height});
        }

        /// <summary>
        /// Get channel
        /// </summary>
        /// <returns>Channel</returns>
        public override BridgeCommand.Channel GetLogicalCommunicationChannel() {
            // Always CONTROL, whatever the sizes.
            return BridgeCommand.Channel.CONTROL;
        }
    }
}
