using Rennetor.Command;

namespace IxteTia.Bridge {

    /// <summary>
    /// Sent to the Desktop client from the server when the 
    /// PRE_STARTUP_CMD_NEW_DESKTOP command is sent, at which time
    /// most Desktop initialization work is done.
    /// </summary>
    public class PostInitializeCommand : BasicPostInitializeCommand {

        /// <summary>
        /// PostInitializeCommand to be written to the
        /// command-file.
        /// </summary>
        /// <param name="mainWindow">Main window</param>
        /// <param name="allowInitialModelWizard">allowInitialModelWizard</param>
        public PostInitializeCommand(MainWindow mainWindow, bool allowInitialModelWizard) : base(BridgeCommand.CommandType.POST_INITIALIZE) {
            // Built on the basic post-initialize command, not the main window command, so only the
            // window's Tag ties it to this desktop.
            AddParameter("DesktopTag", mainWindow.Tag);
            AddParameter("AllowInitialModelWizard", allowInitialModelWizard);
        }
    }
}
