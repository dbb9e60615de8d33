using Rennetor.Command;

namespace IxteTia.Bridge {

    /// <summary>
    /// A command giving the screen size. Sent from the client to the 
    /// server when the script method of the same name is run in interpreted mode.
    /// </summary>
    public class WindowSizeCommand : MainWindowCommand {
        
        /// <summary>
        /// WindowSize Command.
        /// </summary>
        /// <param name="mainWindow">Main window</param>
        /// <param name="width">Width</param>
        /// <param name="height">Height</param>
        public WindowSizeCommand(MainWindow mainWindow, int width, int height) : base(mainWindow, BridgeCommand.CommandType.GET_WINDOW_SIZE) {
            // Sent as two separate parameters, unlike the two-element array in ScreenSizeCommand.
            AddParameter("Width", width);
            AddParameter("Height", height);
        }
    }
}
