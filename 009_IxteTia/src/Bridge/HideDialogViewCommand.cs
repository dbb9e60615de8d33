using Rennetor.Command;

namespace IxteTia.Bridge {

    /// <summary>
    /// Instructing the server to hide the view in Java. Either raise another view.
    /// </summary>
    public class HideDialogViewCommand : MainWindowCommand {

        /// <summary>
        /// HideDialogView Command.
        /// </summary>
        /// <param name="mainWindow">Main window</param>
        /// <param name="hideView">hideView.</param>
        public HideDialogViewCommand(MainWindow mainWindow, string hideView) : base(mainWindow, BridgeCommand.CommandType.HIDE_DIALOG_VIEW) {
            // Carries only the name of the view to hide.
            AddParameter("HideView", hideView);
        }
    }
}
