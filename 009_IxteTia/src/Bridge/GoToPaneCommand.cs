/*
 * Asks for the given view to switch to the pane with this number.
 */
using Rennetor.Command;

namespace IxteTia.Bridge
{
	class GoToPaneCommand : MainWindowCommand
	{
		public GoToPaneCommand(MainWindow mainWindow, string viewTag, int pane) : base(mainWindow, CommandType.GOTOPANE)
		{
			AddParameter("ViewTag", viewTag);
			AddParameter("Pane", pane);
		}
	}
}
