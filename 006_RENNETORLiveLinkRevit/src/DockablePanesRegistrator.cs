/*
 * Registers the server pane with Revit and hands the same ApplicationsHandling to the show-pane
 * command, so that command shows the pane registered here.
 */
namespace RENNETOR.LiveLink.Revit
{
    using Autodesk.Revit.UI;
    using LiveLinkForRevitUtils;
    using RENNETOR.LiveLink.Revit.Interfaces;
    using RENNETOR.LiveLink.Revit.UI;

    /// <summary>Registers the add-in's panes: the RENNETOR server pane, which its command then shows.</summary>
    public class DockablePanesRegistrator : IDockablePanesRegistrator
    {
        private readonly UIControlledApplication application;

        public DockablePanesRegistrator(UIControlledApplication application)
        {
            this.application = application;
        }

        public void RegisterDockablePanes(ILogger logger)
        {
            // The logger must be a Logger instance; any other ILogger fails this cast.
            var applicationsHandling = new ApplicationsHandling((Logger)logger);
            applicationsHandling.RegisterRennetorServerView(application);
            ShowRennetorServerViewExternalCommand.ApplicationsHandling = applicationsHandling;
        }
    }
}
