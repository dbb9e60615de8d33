using System.Windows;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using LiveLinkForRevitUtils;
using Rennetor.LiveLink.ApplicationsLaunching;
using RENNETOR.LiveLink.Revit.Interfaces;

namespace RENNETOR.LiveLink.Revit
{
    /// <summary>
    /// class for determining the availability for the button to start the one window GUI
    /// </summary>
    public class RunApplicationButtonCommandAvailability : IExternalCommandAvailability
    {
        /// <summary>
        /// Cached for the session. The check runs once, on the first call that has an open
        /// document, so an installation made later is not seen.
        /// </summary>
        private static bool IsRennetorInstalled = false;

        private static bool firstTime = true;

        public static ILogger Logger { get; set; }
        public static IRennetorPaths RennetorPaths { get; set; }
        /// <summary>
        /// method for determining if the button to start the one window GUI is available
        /// </summary>
        /// <param name="applicationData">Element that represents the application</param>
        /// <param name="selectedCategories">Categories of the selected element</param>
        /// <returns>bool</returns>
        public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            // Returning here comes before the one-time check, so the check waits until a document
            // is open.
            if (applicationData.ActiveUIDocument == null)
            {
                return false;
            }

            if (firstTime)
            {
                firstTime = false;
                // RennetorPaths must be set before the first call that has an open document.
                IsRennetorInstalled = ApplicationsUtil.IsRennetorMultiphysicsInstalled(RennetorPaths.CsRoot);
            }


            return IsRennetorInstalled;
        }
    }
}
