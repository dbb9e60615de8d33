using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using RENNETOR.LiveLink.Revit.UI;
using Autodesk.Revit.DB;

namespace RENNETOR.LiveLink.Revit.UI
{
    /// <summary>
    /// Call start one window
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    internal class StartOneWindowExternalCommand : CommandBase
    {
        /// <summary>
        /// Show that the one window should be started
        /// </summary>
        /// <returns>command result</returns>
        public override CommandResult CommandOnExecute()
        {
            // Only sets a flag for RibbonHandler to act on, and leaves it alone while the window
            // is already running. The command always reports success.
            if (!RibbonHandler.OneWindowIsStarted)
            {
                RibbonHandler.StartOneWindow = true;
            }
            return CommandResult.Succeeded;
        }
    }
}
