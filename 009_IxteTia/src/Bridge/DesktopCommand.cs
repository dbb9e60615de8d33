using Rennetor.Command;

namespace IxteTia.Bridge {

    /// <summary>
    /// Open graphics window in Windows desktop instead of IxteTia.
    /// </summary>
    public class DesktopCommand : MainWindowCommand {

        /// <summary>
        /// Desktop Command.
        /// </summary>
        /// <param name="mainWindow">Main window</param>
        public DesktopCommand(MainWindow mainWindow) : base(mainWindow, BridgeCommand.CommandType.DESKTOP) {
        }
    }
}
