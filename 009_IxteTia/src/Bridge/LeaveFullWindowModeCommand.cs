/*
 * Tells the server that the main window is leaving full window mode; it carries no parameters.
 */
using Rennetor.Command;

namespace IxteTia.Bridge
{
	public class LeaveFullWindowModeCommand : MainWindowCommand
	{
		public LeaveFullWindowModeCommand(MainWindow mainWindow) : base(mainWindow, CommandType.LEAVEFULLWINDOWMODE)
		{
		}
	}
}
