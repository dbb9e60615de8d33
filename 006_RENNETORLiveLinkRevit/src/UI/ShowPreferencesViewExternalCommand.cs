using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;

namespace RENNETOR.LiveLink.Revit.UI
{
    /// <summary>
    /// Call preferences view
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    internal class ShowPreferencesViewExternalCommand : CommandBase
    {
        /// <summary>
        /// Show the preferences view
        /// </summary>
        /// <returns>command result</returns>
        public override CommandResult CommandOnExecute()
        {
            // Delegates to the shared preferences command and returns its result unchanged.
            var cmd = new ShowPreferencesViewCommand();
            return cmd.Execute();
        }
    }
}
