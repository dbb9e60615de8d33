/*
 * Asks for a section identified by a tag within a view via GET_SECTION, always over the
 * renderer-priority channel rather than the blocking one.
 */
using Rennetor.Command;

namespace IxteTia.Bridge
{
    public class GetSectionCommand : MainWindowCommand
    {
        public GetSectionCommand(MainWindow mainWindow, string tag, string viewTag)
            : base(mainWindow, Rennetor.Command.BridgeCommand.CommandType.GET_SECTION)
        {
            AddParameter("Tag", tag);
            AddParameter("ViewTag", viewTag);
        }

        public override Rennetor.Command.BridgeCommand.Channel GetLogicalCommunicationChannel()
        {
            return Rennetor.Command.BridgeCommand.Channel.RENDERER_COMMAND_PRIORITY;
        }

    }
}
