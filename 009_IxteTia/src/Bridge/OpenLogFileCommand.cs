/*
 * Asks for the log file to be opened, passing a client temporary file path obtained for "html".
 */
using Rennetor.Command;
using RallaVik;

namespace IxteTia.Bridge
{
	public class OpenLogFileCommand : BridgeCommand
	{
		public OpenLogFileCommand() : base(CommandType.OPENLOGFILE)
		{
			AddParameter("ClientPath", SystemUtil.GetTempFilePath("html"));
		}
	}
}
