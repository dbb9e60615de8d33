/*
 * Sends SET_EXPANDED with a model entity tag and the expanded state for it in the given window.
 */
namespace IxteTia.Bridge
{
    public class SetExpandedCommand : MainWindowCommand
    {
        public SetExpandedCommand(MainWindow mainWindow, string modelEntityTag, bool expanded) : base(mainWindow, Rennetor.Command.BridgeCommand.CommandType.SET_EXPANDED)
        {
            AddParameter("ModelEntityTag", modelEntityTag);
            AddParameter("Expanded", expanded);
        }
    }
}
