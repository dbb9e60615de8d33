/*
 * Builds an AddRecordingCommand for the main window from the XCommand name, an optional view tag,
 * the identifier and any extra name/value parameters.
 */
namespace IxteTia.Bridge
{
    public class AddRecordingCommand : MainWindowCommand
    {
        public enum XCommand
        {
            setToolbarContext
        };

        public AddRecordingCommand(MainWindow mainWindow, XCommand xCommand, string viewTag, string identifier, string[] parameterValuePairs)
            : base(mainWindow, CommandType.AddRecordingCommand)
        {
            AddParameter("XCommand", xCommand.ToString());
            // When the view tag is null, no ViewTag parameter is added at all.
            if (viewTag != null)
            {
                AddParameter("ViewTag", viewTag);
            }
            AddParameter("Identifier", identifier);

            if (parameterValuePairs != null)
            {
                // The array must have even length, with each name at an even index and its value
                // after it; {"a","1","b","2"} adds a=1 and b=2.
                for (int i = 0; i < parameterValuePairs.Length; i += 2)
                {
                    AddParameter(parameterValuePairs[i], parameterValuePairs[i + 1]);
                }
            }
        }
    }
}
