using Rennetor.Command;

namespace IxteTia.Bridge {

    /// <summary>
    /// A command sent from the client to the server execute initialization or execution
    /// scripts.
    /// 
    /// Typically launched only from JavaBridge.runApplicationAW
    /// </summary>
    public class XPlayerCommand : MainWindowCommand {
        
        /// <summary>
        /// XPlayer Command. Executing init.js or runscripts.js or other
        /// initialization scripts. JavaBridge.runApplicationAW
        /// </summary>
        /// <param name="mainWindow">Main window</param>
        /// <param name="isInit">isInit.</param>
        public XPlayerCommand(MainWindow mainWindow, bool isInit) : base(mainWindow, BridgeCommand.CommandType.XPLAYER) {
            // Tells initialization scripts apart from execution scripts.
            AddParameter("Init", isInit);
        }
    }
}
