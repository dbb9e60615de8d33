/*
 * Sends a method name and an IsCallChain flag as a MethodParamInfoCommand for the main window.
 */
using Rennetor.Command;

namespace IxteTia.Bridge
{
	public class MethodParamInfoCommand : MainWindowCommand
	{
		public MethodParamInfoCommand(MainWindow mainWindow, string name, bool isCallChain)
			: base(mainWindow, CommandType.MethodParamInfoCommand)
        {
            AddParameter("Name", name);
			AddParameter("IsCallChain", isCallChain);
            
        }
    }
}
