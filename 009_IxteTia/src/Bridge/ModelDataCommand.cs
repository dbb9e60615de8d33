/*
 * Builds MODEL_DATA bridge requests with growing parameter sets: none, then a method, then model
 * path, property and value added in that order. Each overload repeats the earlier parameters
 * instead of chaining to a shorter one, and none of them checks its arguments for null.
 */
namespace IxteTia.Bridge
{
    public class ModelDataCommand : MainWindowCommand
    {
        /// <summary>
        /// Sends a MODEL_DATA command with no parameters of its own.
        /// </summary>
        public ModelDataCommand(MainWindow mainWindow)
            : base(mainWindow, Rennetor.Command.BridgeCommand.CommandType.MODEL_DATA)
        {
        }
        public ModelDataCommand(MainWindow mainWindow, string method)
            : base(mainWindow, Rennetor.Command.BridgeCommand.CommandType.MODEL_DATA)
        {
            AddParameter("Method", method);
        }
        public ModelDataCommand(MainWindow mainWindow, string method, string modelPath)
            : base(mainWindow, Rennetor.Command.BridgeCommand.CommandType.MODEL_DATA)
        {
            AddParameter("Method", method);
            AddParameter("ModelPath", modelPath);
        }
        public ModelDataCommand(MainWindow mainWindow, string method, string modelPath, string property)
            : base(mainWindow, Rennetor.Command.BridgeCommand.CommandType.MODEL_DATA)
        {
            AddParameter("Method", method);
            AddParameter("ModelPath", modelPath);
            AddParameter("Property", property);
        }
        /// <summary>
        /// The fullest form: Method, ModelPath, Property and Value, all sent as strings.
        /// </summary>
        public ModelDataCommand(MainWindow mainWindow, string method, string modelPath, string property, string value)
            : base(mainWindow, Rennetor.Command.BridgeCommand.CommandType.MODEL_DATA)
        {
            AddParameter("Method", method);
            AddParameter("ModelPath", modelPath);
            AddParameter("Property", property);
            AddParameter("Value", value);
        }
    }
}
