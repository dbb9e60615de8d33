/*
 * Forwards the server-view request to the injected external command. It reports Succeeded whenever
 * that call returns, because the call yields no outcome to check.
 */
using RENNETOR.LiveLink.Revit.Interfaces;

namespace RENNETOR.LiveLink.Revit.UI
{
    public class ShowRennetorServerViewCommand
    {
        private readonly IShowRennetorServerViewExternalCommand externalCommand;

        public ShowRennetorServerViewCommand(IShowRennetorServerViewExternalCommand externalCommand)
        {
            this.externalCommand = externalCommand;
        }

        public CommandResult Execute()
        {
            externalCommand.ShowRennetorServerView();
            return CommandResult.Succeeded;
        }
    }
}
