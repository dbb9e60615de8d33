/*
 * Builds a CadAddin command for the main window whose single Command parameter carries the given
 * text.
 */
using Rennetor.CommunicationUtil;
using Rennetor.Command;

namespace IxteTia.Bridge
{
    public class CadAddinCommand : MainWindowCommand
    {
        public CadAddinCommand(MainWindow mainWindow, string command)
            : base(mainWindow, CommandType.CadAddin)
        {
            AddParameter("Command", command);
        }
    }
}
