/*
 * Sends the X initialization step and reset flag, along with the client's cs.path system property
 * as a name-value pair.
 */
using Rennetor.Command;
using RallaVik;
using System;

namespace IxteTia.Bridge
{
	public class InitXCommand : MainWindowCommand
	{
		public InitXCommand(MainWindow mainWindow, bool reset, int step) : base(mainWindow, CommandType.INITX)
		{
			AddParameter("SystemProperties", new String[] { "cs.path", SystemUtil.GetProperty("cs.path") });
			AddParameter("Reset", reset);
			AddParameter("Step", step);
		}
	}
}
