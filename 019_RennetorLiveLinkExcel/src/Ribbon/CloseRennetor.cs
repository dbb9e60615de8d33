/*
 * Shuts the live link down. It disconnects through a short-lived server service and kills the
 * server process held in the globals if that process is still running. Then it clears the
 * connection flag and the model list, and returns the ribbon to its no-file state with its
 * controls disabled.
 */
using System;
using Rennetor.LiveLink.Excel.Core.Interfaces;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    /// <summary>
    /// Disconnects from the server (and stops the one the add-in started), forgets its models and
    /// resets the ribbon.
    /// </summary>
    public class CloseRennetor : ICommand
    {
        private readonly IRibbonServiceBuilder _Builder;
        private readonly ILiveLinkRibbon _Ribbon;
        private readonly IExcelAddinGlobals _Globals;

        public CloseRennetor(IRibbonServiceBuilder builder, ILiveLinkRibbon ribbon, IExcelAddinGlobals globals)
        {
            _Builder = builder ?? throw new ArgumentNullException("builder");
            _Ribbon = ribbon ?? throw new ArgumentNullException("ribbon");
            _Globals = globals ?? throw new ArgumentNullException("globals");
        }

        public void Execute()
        {
            // The server service exists only for the disconnect and is disposed straight after it;
            // if Disconnect throws, none of the cleanup below runs.
            using (var serverService = _Builder.CreateRennetorServerService())
            {
                serverService.Disconnect();
            }
            // Kill on a process that has already exited throws, hence the HasExited check; the
            // reference is cleared either way.
            if (_Globals.RennetorProcess != null && !_Globals.RennetorProcess.HasExited)
            {
                _Globals.RennetorProcess.Kill();
            }
            _Globals.RennetorProcess = null;
            _Globals.IsConnected = false;
            if (_Globals.RennetorModels != null)
            {
                _Globals.RennetorModels.ClearModels();
            }
            _Ribbon.SetNoFile();
            _Ribbon.EnableCloseAndServerApplicationControls(false);
            _Ribbon.EnableControls(false);
        }
    }
}
