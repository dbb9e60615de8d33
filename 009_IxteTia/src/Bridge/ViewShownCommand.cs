using Rennetor.Command;

namespace IxteTia.Bridge {

    /// <summary>
    /// Notify the server that a view has been extended by the Maximize method
    /// or hidden by HideView.
    /// </summary>
    internal class ViewShownCommand : MainWindowCommand {

        /// <summary>
        /// Drives both the channel and the inverted "NotifyViewManager" flag.
        /// </summary>
        private bool blocking;

        /// <summary>
        /// ViewShown Command. Notify the server that a view has been extended by the Maximize method
        /// or hidden by HideView.
        /// </summary>
        /// <param name="mainWindow">Main window</param>
        /// <param name="viewTag">viewTag.</param>
        /// <param name="blocking">blocking.</param>
        public ViewShownCommand(MainWindow mainWindow, string viewTag, bool blocking) : base(mainWindow, BridgeCommand.CommandType.VIEW_SHOWN) {
            this.blocking = blocking;
            AddParameter("ViewTag", viewTag);
            // Only non-blocking notifications ask the server to tell the view manager.
            AddParameter("NotifyViewManager", !blocking);
        }

        /// <summary>
        /// Get channel
        /// </summary>
        /// <returns>Channel</returns>
        public override BridgeCommand.Channel GetLogicalCommunicationChannel() {
            if (!blocking) {
                return BridgeCommand.Channel.CONTROL;
            } else {
                return BridgeCommand.Channel.EVENT;
            }
        }
    }
}
