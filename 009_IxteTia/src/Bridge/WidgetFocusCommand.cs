using Rennetor.Command;

namespace IxteTia.Bridge {

    /// <summary>
    /// Notify the server that a widget either has got focus or lost focus.
    /// </summary>
    public class WidgetFocusCommand : MainWindowCommand {

        /// <summary>
        /// WidgetFocus Command.
        /// </summary>
        /// <param name="mainWindow">Main window</param>
        /// <param name="tag">tag.</param>
        /// <param name="viewTag">viewTag.</param>
        /// <param name="focusGained">focusGained.</param>
        public WidgetFocusCommand(MainWindow mainWindow, string tag, string viewTag, bool focusGained) : base(mainWindow, BridgeCommand.CommandType.WIDGET_FOCUS) {
            // The widget tag and its view are both needed to identify the widget on the server.
            AddParameter("Tag", tag);
            AddParameter("View", viewTag);
            AddParameter("FocusGained", focusGained);
        }
    }
}
