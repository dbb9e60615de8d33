/*
 * Sends UPDATE_DESKTOP_MENU with the tag of the desktop menu concerned.
 */
namespace IxteTia.Bridge
{
    public class UpdateDesktopMenuCommand : MainWindowCommand
    {
        public UpdateDesktopMenuCommand(MainWindow mainWindow, string menuTag) : base(mainWindow, Rennetor.Command.BridgeCommand.CommandType.UPDATE_DESKTOP_MENU)
        {
            AddParameter("Tag", menuTag);
        }
    }
}
