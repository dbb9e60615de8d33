/*
 * Tells Revit to enable the ribbon command only while a document is open; selected categories are
 * ignored.
 */
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;

namespace RENNETOR.LiveLink.Revit
{
  public class RibbonButtonCommandAvailability : IExternalCommandAvailability
  {   
    public bool IsCommandAvailable(UIApplication applicationData, 
      CategorySet selectedCategories)
    {
      bool isCommandAvailable = false;

      // With no active UI document, the button stays disabled.
      if(applicationData.ActiveUIDocument != null)
      {
        isCommandAvailable = true;
      }

      return isCommandAvailable;
    }
  }
}
