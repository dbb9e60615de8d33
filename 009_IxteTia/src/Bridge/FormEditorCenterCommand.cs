/*
 * Sends the form editor's center as a single EditorCenter parameter, a two-element int array in x,
 * y order, over the CLIENT_IMPORTANT channel.
 */
namespace IxteTia.Bridge
{
    public class FormEditorCenterCommand : MainWindowCommand
    {
        public FormEditorCenterCommand(MainWindow mainWindow, int x, int y) 
            : base(mainWindow, CommandType.FormEditorCenter)
        {
            AddParameter("EditorCenter", new int[] { x, y });
        }

        public override Rennetor.Command.BridgeCommand.Channel GetLogicalCommunicationChannel()
        {
            return Channel.CLIENT_IMPORTANT;
        }
    }
}
