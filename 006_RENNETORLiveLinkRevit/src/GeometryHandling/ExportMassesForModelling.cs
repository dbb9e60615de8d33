/*
 * Writes the masses a view shows to a SAT file in the export folder through Revit's export. It
 * then records each mass still in the document in the shared association infos and writes their
 * face mapping and the selections asked for to a .txt file of the same base name.
 */
namespace RENNETOR.LiveLink.Revit.GeometryHandling
{
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using Autodesk.Revit.DB;
    using LiveLinkForRevitUtils;
    using LiveLinkForRevitUtils.AssocHandling;
    using RENNETOR.LiveLink.Revit.Interfaces;

    /// <summary>
    /// Exports the masses a view shows to one SAT file, with the association file of their faces
    /// and the selections asked for.
    /// </summary>
    public class ExportMassesForModelling
    {
        /// <summary>The SAT file and its association file, or null when the export fails.</summary>
        public List<string> Export(Document document, View view, IMassSynchronization massSynchronization)
        {
            // Dropping the dot leaves a base name with no extension of its own, so the SAT file
            // can be found at fileName + ".sat".
            string fileName = Path.GetRandomFileName().Replace(".", "");
            // The export folder may not exist yet; creating one that already exists does nothing.
            Directory.CreateDirectory(SynchronizationOptions.ExportFolder);
            // Only the given view is exported. A false result ends the export with null before any
            // association data is touched.
            if (!document.Export(SynchronizationOptions.ExportFolder, fileName, new List<ElementId> { view.Id }, new SATExportOptions()))
            {
                return null;
            }

            var assocInfo = new AssocOutputInfo(2);
            foreach (var mass in massSynchronization.MassElements)
            {
                // A mass whose element is gone from the document is skipped, so it adds no
                // mapping.
                var element = document.GetElement(new ElementId(mass.ElementId));
                if (element == null)
                {
                    continue;
                }

                var eai = new ElementAssocInfo(element);
                eai.UpdateOldLabels(AssocHandler.XMLAssocInformation);
                // Keyed by unique id, so a later export of the same element replaces its earlier
                // entry.
                AssocHandler.ElementAssocInfos[eai.UniqueId] = eai;
                eai.AddAssocMapping(assocInfo);
            }

            string satFile = Path.Combine(SynchronizationOptions.ExportFolder, fileName + ".sat");
            string txtFile = Path.ChangeExtension(satFile, ".txt");
            // Selections are listed only for masses with CreateSelection set.
            assocInfo.WriteElementsToFile(txtFile, massSynchronization.CreateSelections,
                massSynchronization.MassElements.Where(m => m.CreateSelection).Select(m => m.UniqueId).ToList());
            return new List<string> { satFile, txtFile };
        }
    }
}
