/*
 * Sends X_TC_DATA through the XDataCommand base, either with no parameters or with a Method name,
 * like ModelDataCommand does for MODEL_DATA.
 */
using Rennetor.Math;

namespace IxteTia.Bridge
{
    public class XTCDataCommand : XDataCommand
    {
        public XTCDataCommand(MainWindow mainWindow) : base(mainWindow, Rennetor.Command.BridgeCommand.CommandType.X_TC_DATA)
        {
        }

        public XTCDataCommand(MainWindow mainWindow, string method) : base(mainWindow, Rennetor.Command.BridgeCommand.CommandType.X_TC_DATA)
        {
            AddParameter("Method", method);
        }
    }
}
