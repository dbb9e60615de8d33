/*
 * Builds AppendLog commands for the main window that carry either a plain message or the fields of
 * a text-renderer parse error.
 */
using IxteTia.TextRenderer;

namespace IxteTia.Bridge
{
	public class AppendLogCommand : MainWindowCommand
	{
		public AppendLogCommand(MainWindow mainWindow, string message) : base(mainWindow, CommandType.AppendLog)
        {
            AddParameter("Message", message);
        }

        public AppendLogCommand(MainWindow mainWindow, CsTextRendererErrorInfo errorInfo)
            : base(mainWindow, CommandType.AppendLog)
        {
            // LogType marks the parse-error variant; the plain-message constructor sends no
            // LogType.
            AddParameter("LogType", "TextRendererLog");
            AddParameter("ParseError", errorInfo.ParseError);
            AddParameter("ParseErrorMessage", errorInfo.ParseErrorMessage);
            AddParameter("ParseString", errorInfo.ParseString);
            AddParameter("ParseErrorPosition", errorInfo.ParseErrorPosition);
            // Only TYPE_ERROR is sent as "Error"; every other error type is sent as "Warning".
            AddParameter("ErrorType", (errorInfo.ErrorType == cstextrenderer.MTR_ErrorType.TYPE_ERROR) ? "Error" : "Warning");
        }
    }
}
