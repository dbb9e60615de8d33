/*
 * Requests X data, with an optional method name; the third constructor sends another command type
 * with no parameters.
 */
using Rennetor.Command;

namespace IxteTia.Bridge
{
	public class XDataCommand : MainWindowCommand
	{
		public XDataCommand(MainWindow mainWindow) : base(mainWindow, CommandType.GETXDATA)
		{
		}

		public XDataCommand(MainWindow mainWindow, string method) : base(mainWindow, CommandType.GETXDATA)
		{
			AddParameter("Method", method);
		}

		public XDataCommand(MainWindow mainWindow, CommandType type) : base(mainWindow, type)
		{
		}
	}
}
