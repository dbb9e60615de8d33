using Rennetor.Command;

namespace IxteTia.Bridge {

    /// <summary>
    /// Sent from client to server to give information about text field.
    /// </summary>
    public class GetTextFieldCommand : MainWindowCommand {

        /// <summary>
        /// GetTextField Command. 
        /// </summary>
        /// <param name="mainWindow">Main window</param>
        /// <param name="tag">tag.</param>
        /// <param name="viewTag">viewTag.</param>
        public GetTextFieldCommand(MainWindow mainWindow, string tag, string viewTag) : base(mainWindow, BridgeCommand.CommandType.GET_TEXT_FIELD) {
            // Sends the widget tag with its view, so a tag need only be unique within its view.
            AddParameter("Tag", tag);
            AddParameter("View", viewTag);
        }
    }
}
