/*
 * Requests a download of the given model IDs, tagged with the window's GUI context name in upper
 * case.
 */
using Rennetor.Command;

namespace IxteTia.Bridge
{
	public class DownloadModelsCommand : MainWindowCommand
	{
		public DownloadModelsCommand(MainWindow mainWindow, string[] ids) : base(mainWindow, CommandType.DOWNLOADMODELS)
		{
			AddParameter("GuiContext", mainWindow.ViewManager.GUIContext.ToString().ToUpperInvariant());
			AddParameter("ModelIDs", ids);
		}
	}
}
