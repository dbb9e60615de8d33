using Rennetor.Command;

namespace IxteTia.Bridge {

    /// <summary>
    /// Inform the server that the a drag and drop has started.
    /// </summary>
    public class DragDropCommand : MainWindowCommand {

        /// <summary>
        /// DragDrop Command.
        /// </summary>
        /// <param name="mainWindow">Main window</param>
        /// <param name="method">method.</param>
        public DragDropCommand(MainWindow mainWindow, string method) : base(mainWindow, BridgeCommand.CommandType.DRAG_DROP) {
            AddParameter("Method", method);
        }

        /// <summary>
        /// DragDrop Command.
        /// </summary>
        /// <param name="mainWindow">Main window</param>
        /// <param name="modelContext">modelContext.</param>
        public DragDropCommand(MainWindow mainWindow, string[] modelContext) : base(mainWindow, BridgeCommand.CommandType.DRAG_DROP) {
            // This overload always uses the method name "DragStart"; a null context leaves
            // "ModelContext" out.
            AddParameter("Method", "DragStart");
            if (modelContext != null) {
                AddParameter("ModelContext", modelContext);
            }
        }
    }
}
