using Rennetor.Command;

namespace IxteTia.Bridge {

    /// <summary>
    /// Ask the server to test run the application.
    /// </summary>
    public class TestRunApplicationCommand : MainWindowCommand {

        /// <summary>
        /// Always true: running the application opens a further desktop, and the base class can act
        /// on that before sending.
        /// </summary>
        public override bool WillOpenNewDesktop {
            get { return true; }
        }

        /// <summary>
        /// TestRunApplication Command.
        /// </summary>
        /// <param name="mainWindow">Main window</param>
        public TestRunApplicationCommand(MainWindow mainWindow) : base(mainWindow, BridgeCommand.CommandType.TEST_RUN_APPLICATION) {
        }
    }
}
