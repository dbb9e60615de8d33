/*
 * Asks for a code tooltip by sending the source text and a position within it, routed over the
 * CLIENT_IMPORTANT logical channel.
 */
namespace IxteTia.Bridge
{
    public class CodeTooltipCommand : MainWindowCommand
    {
        public CodeTooltipCommand(MainWindow mainWindow, string src, int pos)
            : base(mainWindow, CommandType.CodeTooltipCommand)
        {
            AddParameter("SourceCode", src);
            AddParameter("Position", pos); 
        }

        public override Rennetor.Command.BridgeCommand.Channel GetLogicalCommunicationChannel()
        {
            return Channel.CLIENT_IMPORTANT;
        }
    }
}
