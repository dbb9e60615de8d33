/*
 * Sends the response type and value of a dialog for a main window, and overrides the channel to
 * Utility.
 */
using Rennetor.Command;

namespace IxteTia.Bridge
{
	public class DialogResponseCommand : MainWindowCommand
	{
		public DialogResponseCommand(MainWindow mainWindow, string responseType, string response) : base(mainWindow, CommandType.DIALOGRESPONSE)
		{
			AddParameter("ResponseType", responseType);
			AddParameter("Response", response);
		}

		public override BridgeCommand.Channel GetLogicalCommunicationChannel()
		{
			return Channel.Utility;
		}
	}
}
