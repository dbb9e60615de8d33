/*
 * A COM-visible object for browser script. DownloadCallback splits a comma-separated list of model
 * IDs and runs a download command through the main window's command manager.
 */
using System.Security.Permissions;
using System.Runtime.InteropServices;

namespace IxteTia.Util
{
    [ComVisible(true)]
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    public class DownloadModelsBrowserFunction
    {
        private MainWindow mainWindow;

        public DownloadModelsBrowserFunction(MainWindow mainWindow)
        {
            this.mainWindow = mainWindow;
        }

        public void DownloadCallback(string modelIds)
        {
            this.mainWindow.CommandManager.Run(new Bridge.DownloadModelsCommand(this.mainWindow, modelIds.Split(',')));
        }
    }
}
