using System.IO;
using Autodesk.Revit.DB;

namespace LiveLinkForRevitUtils
{
    public static class Paths
    {
        /// <summary>The conceptual mass family template among the application's family templates.</summary>
        public static string GetConceptualMassTemplate(Document document)
        {
            return Path.Combine(document.Application.FamilyTemplatePath, "Conceptual Mass", "Metric Mass.rft");
        }
    }
}
