using Rennetor.Command;

namespace IxteTia.Bridge {

    /// <summary>
    /// Lets the Rennetor server know when a widgets in the Form Editor canvas
    /// has been double clicked
    /// </summary>
    public class FormEditorDoubleClickCommand : MainWindowCommand {

        /// <summary>
        /// FormEditorDoubleClickCommand Command.
        /// </summary>
        /// <param name="mainWindow">Main window</param>
        /// <param name="entityPath">Widget path</param>
        /// <param name="altClick">Whether alt was held down when widget was double clicked</param>
        /// <param name="ctrlClick">Whether ctrl was held down when widget was double clicked</param>
        public FormEditorDoubleClickCommand(MainWindow mainWindow, string entityPath, bool altClick, bool ctrlClick) : base(mainWindow, BridgeCommand.CommandType.FORM_EDITOR_DBLCLICK) {
            // The modifier flags are sent as they were when the widget was double-clicked, so one
            // path can mean different actions.
            AddParameter("EntityPath", entityPath);
            AddParameter("AltClick", altClick);
            AddParameter("CtrlClick", ctrlClick);
        }
    }
}
