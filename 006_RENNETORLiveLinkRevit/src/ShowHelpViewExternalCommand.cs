using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using RENNETOR.LiveLink.Revit.UI;
using Autodesk.Revit.DB;

namespace RENNETOR.LiveLink.Revit
{
    /// <summary>
    /// Call help view
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class ShowHelpViewExternalCommand : CommandBase
    {
        /// <summary>
        /// Show the help view
        /// </summary>
        /// <returns>command result</returns>
        public override CommandResult CommandOnExecute()
        {
            // Delegates to the shared help command and returns its result unchanged.
            var cmd = new ShowHelpViewCommand();
            return cmd.Execute();
        }
    }
}
