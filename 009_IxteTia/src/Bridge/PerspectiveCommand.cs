using Rennetor.Command;

namespace IxteTia.Bridge {

    /// <summary>
    /// A command informing the server that a perspective has been selected.
    /// </summary>
    internal class PerspectiveCommand : MainWindowCommand {

        /// <summary>
        /// Perspective Command.
        /// </summary>
        /// <param name="mainWindow">Main window</param>
        /// <param name="perspective">perspective.</param>
        /// <param name="lastPerspective">lastPerspective.</param>
        public PerspectiveCommand(MainWindow mainWindow, string perspective, string lastPerspective) : base(mainWindow, BridgeCommand.CommandType.PERSPECTIVE) {
            // Sends both the new and the previous perspective, so the server can handle the switch
            // between them.
            AddParameter("Perspective", perspective);
            AddParameter("LastPerspective", lastPerspective);
        }
    }
}
