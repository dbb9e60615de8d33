/*
 * Requests a widget by its path tag within a view through GET_WIDGET; the request always uses the
 * renderer-priority channel, never the blocking one.
 */
using Rennetor.Command;

namespace IxteTia.Bridge
{
    public class GetWidgetCommand : MainWindowCommand
    {
        public GetWidgetCommand(MainWindow mainWindow, string pathTag, string viewTag) 
            : base(mainWindow, Rennetor.Command.BridgeCommand.CommandType.GET_WIDGET)
        {
            AddParameter("PathTag", pathTag);
            AddParameter("ViewTag", viewTag);
        }

        public override Rennetor.Command.BridgeCommand.Channel GetLogicalCommunicationChannel()
        {
            return Rennetor.Command.BridgeCommand.Channel.RENDERER_COMMAND_PRIORITY;
        }
    }
}
