/*
 * Exports the configuration's spatial elements to a SAT file through a temporary view, then writes
 * the association file for them. The view is deleted in every case, including when the export
 * fails or throws. When Export returns false, no association data is written or updated.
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
    /// Exports the configuration's rooms as the energy analysis spaces:
    /// RENNETOR_EnergyAnalysisSpace_SpaceAndSurfaces.sat in the export folder, with the
    /// association file of the rooms' surfaces. Runs inside the caller's transaction.
    /// </summary>
    public static class ExportEnergyGeometryForModelling
    {
        public const string FileName = "RENNETOR_EnergyAnalysisSpace_SpaceAndSurfaces";

        public static void Export(Document document, SynchronizationOptions synchronizationOptions, ConfigurationSettings configurationSettings)
        {
            // Nothing happens unless the options ask for the energy analysis export.
            if (!synchronizationOptions.ExportEnergyAnalys)
            {
                return;
            }

            // OfType drops ids that resolve to no element or to an element that is not spatial.
            var spaces = configurationSettings.CompiledElements.SpatialElementsIds.Select(id => document.GetElement(id)).OfType<SpatialElement>().ToList();
            // A random file name gives the temporary view a name unlikely to match an existing
            // view.
            var view = ViewUtils.GetView(Path.GetRandomFileName(), document, ViewDetailLevel.Medium);
            try
            {
                ViewUtils.CreateViewForSynchronization(document, view, spaces.Select(s => s.Id).ToList(), true);
                // The folder is created if it is missing; CreateDirectory does nothing when it
                // already exists.
                Directory.CreateDirectory(SynchronizationOptions.ExportFolder);
                if (!document.Export(SynchronizationOptions.ExportFolder, FileName, new List<ElementId> { view.Id }, new SATExportOptions()))
                {
                    return;
                }

                var assocInfo = new AssocOutputInfo(2);
                foreach (var space in spaces)
                {
                    var eai = new EnergyDetailAssocInfoBase(space, space.Name);
                    // Each space's labels are updated from the current association XML before it
                    // replaces any earlier entry under its UniqueId.
                    eai.UpdateOldLabels(AssocHandler.XMLAssocInformation);
                    AssocHandler.SpatialElementAssocInfos[eai.UniqueId] = eai;
                    eai.AddAssocMapping(assocInfo);
                }

                // The .txt file goes next to the SAT file and uses the same base name.
                assocInfo.WriteElementsToFile(Path.Combine(SynchronizationOptions.ExportFolder, FileName + ".txt"),
                    configurationSettings.CreateBoundarySelections, spaces.Select(s => s.UniqueId).ToList());
            }
            finally
            {
                document.Delete(view.Id);
            }
        }
    }
}
