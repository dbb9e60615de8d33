using Rennetor.Command;

namespace IxteTia.Bridge {

    /// <summary>
    /// Inform the server that the conflict list has been refreshed.
    /// </summary>
    public class ConflictRefreshCommand : MainWindowCommand {

        /// <summary>
        /// ConflictRefresh Command.
        /// </summary>
        /// <param name="mainWindow">Main window</param>
        public ConflictRefreshCommand(MainWindow mainWindow) : base(mainWindow, BridgeCommand.CommandType.CONFLICT_REFRESH) {
        }
    }
}
