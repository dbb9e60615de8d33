/*
 * Builds OPEN_CLOSE_VIEW commands that open and close views, close a single view, or hide editors.
 * Only the single-view close can choose its channel; the other two forms keep the blocking
 * default.
 */
namespace IxteTia.Bridge
{
    public class OpenCloseViewCommand : MainWindowCommand
    {
        /// <summary>
        /// Defaults to true, so only the single-close constructor can make the command
        /// non-blocking.
        /// </summary>
        private bool blocking = true;

        /// <summary>
        /// Open and close views.
        /// </summary>
        public OpenCloseViewCommand(MainWindow mainWindow, string[] openViews, string[] closeViews)
            : base(mainWindow, Rennetor.Command.BridgeCommand.CommandType.OPEN_CLOSE_VIEW)
        {
            AddParameter("OpenViews", openViews);
            AddParameter("CloseViews", closeViews);
        }

        /// <summary>
        /// Close a view.
        /// </summary>
        public OpenCloseViewCommand(MainWindow mainWindow, string closeView, bool blocking)
            : base(mainWindow, Rennetor.Command.BridgeCommand.CommandType.OPEN_CLOSE_VIEW)
        {
            // The single view is sent as a plain string under CloseViews, not as an array.
            AddParameter("CloseViews", closeView);
            this.blocking = blocking;
        }

        /// <summary>
        /// Hide editors.
        /// </summary>
        public OpenCloseViewCommand(MainWindow mainWindow, string[] editors)
            : base(mainWindow, Rennetor.Command.BridgeCommand.CommandType.OPEN_CLOSE_VIEW)
        {
            AddParameter("HideEditors", editors);
        }

        public override Rennetor.Command.BridgeCommand.Channel GetLogicalCommunicationChannel()
        {
            // Non-blocking commands go over the renderer-priority channel.
            if (!blocking)
                return Rennetor.Command.BridgeCommand.Channel.RENDERER_COMMAND_PRIORITY;
            else
                return Rennetor.Command.BridgeCommand.Channel.BLOCKING;
        }
    }
}
