/*
 * Builds a CadAddinResponse command with no parameters of its own and routes it over the
 * CLIENT_IMPORTANT logical channel.
 */
using Rennetor.Command;

namespace IxteTia.Bridge
{
    class CadAddinResponseCommand : MainWindowCommand
    {
        public CadAddinResponseCommand(MainWindow mainWindow) : base(mainWindow, CommandType.CadAddinResponse)
        {

        }

        public override Rennetor.Command.BridgeCommand.Channel GetLogicalCommunicationChannel()
        {
            return Channel.CLIENT_IMPORTANT;
        }
    }
}
