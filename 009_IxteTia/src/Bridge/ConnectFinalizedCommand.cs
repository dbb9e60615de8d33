/*
 * Builds a ConnectFinalized command that carries only the main window's DesktopTag.
 */
namespace IxteTia.Bridge
{
    public class ConnectFinalizedCommand : MainWindowCommand
    {
        public ConnectFinalizedCommand(MainWindow mainWindow) : base(mainWindow, CommandType.ConnectFinalized) { }
    }
}
