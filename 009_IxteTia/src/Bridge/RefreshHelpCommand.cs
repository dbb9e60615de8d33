/*
 * Sends a parameterless REFRESH_HELP command for the given main window.
 */
namespace IxteTia.Bridge
{
    public class RefreshHelpCommand : MainWindowCommand
    {
        public RefreshHelpCommand(MainWindow mainWindow) : base(mainWindow, Rennetor.Command.BridgeCommand.CommandType.REFRESH_HELP)
        {
        }
    }
}
