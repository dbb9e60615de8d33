/*
 * Exports geometry from the active Revit model for synchronization and returns the SAT and TXT
 * files it produced, moved to fresh temporary names. ExportModel2 loads stored associativity XML
 * from the given file into AssocHandler and seeds its face label counter. It then calls
 * ExportModel, saves the rebuilt XML back to the same file and renames the files. ExportModel
 * fills exportedGeometry along one of two paths chosen by the active configuration: selected views
 * when view synchronization is on, or masses, spaces and elements when it is off. Its finally
 * block rebuilds the associativity XML, deletes the temporary views it created and restores the
 * settings it changed. A non-blank LastError makes ExportModel2 return an empty list.
 */
namespace RENNETOR.LiveLink.Revit.BidirectionalRequests
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml.Linq;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.UI;
    using RENNETOR.LiveLink.Revit.GeometryHandling;
    using RENNETOR.LiveLink.Revit.Interfaces;
    using LiveLinkForRevitUtils;
    using LiveLinkForRevitUtils.AssocHandling;
    using LiveLinkForRevitUtils.ElementSelection;

    /// <summary>
    /// Export model request.
    /// </summary>
    /// <seealso cref="RENNETOR.LiveLink.Revit.BidirectionalRequests.BidirectionalExternalRequest" />
    public class ExportModelRequest : BidirectionalExternalRequest
    {
        /// <summary>
        /// The associativity name
        /// </summary>
        private readonly string _AssocFileName;

        /// <summary>
        /// The exported geometry.
        /// </summary>
        internal List<string> exportedGeometry = new List<string>();

        /// <summary>
        /// Initializes a new instance of the <see cref="ExportModelRequest"/> class.
        /// </summary>
        /// <param name="assocFileName">Name of the associativity file.</param>
        /// <param name="bidirectionalBase">The bidirectional base.</param>
        public ExportModelRequest(string assocFileName, BackgroundBidirectionalHandler bidirectionalBase)
            : base(RequestedOperation.ExportModel, bidirectionalBase)
        {
            // The same path is read before the export and overwritten with the rebuilt
            // associativity XML after it.
            this._AssocFileName = assocFileName;
        }

        /// <summary>
        /// Executes the specified UI application.
        /// </summary>
        /// <param name="uiapp">The UI application.</param>
        public override void Execute(UIApplication uiapp)
        {
            // Result receives the list of renamed files, which is empty whenever ExportModel set
            // LastError.
            this.Result = this.ExportModel2(uiapp);
        }

        /// <summary>
        /// Export the loaded Revit model to SAT and TXT.
        /// </summary>
        /// <param name="uiapp">The Revit application.</param>
        /// <returns>List of geometry files to import in RENNETOR.</returns>
        private List<string> ExportModel2(UIApplication uiapp)
        {
            var assocFileName = this._AssocFileName;
            // A missing, empty or unparsable file only skips the loading step, and a parse failure
            // is logged rather than thrown. The export still runs and starts from whatever
            // AssocHandler already holds.
            if (!string.IsNullOrEmpty(assocFileName) && File.Exists(assocFileName))
            {
                string fileContent = File.ReadAllText(assocFileName);
                if (!string.IsNullOrEmpty(fileContent))
                {
                    try
                    {
                        var xmlTree = XDocument.Parse(fileContent, LoadOptions.PreserveWhitespace);
                        // The parsed document is stored in static AssocHandler state, so it is
                        // shared with the export code that runs next in ExportModel.
                        AssocHandler.XMLAssocInformation = xmlTree;

                        var element = xmlTree
                                         .Descendants(XName.Get("LastFaceLabelCount")).FirstOrDefault();

                        if (null != element)
                        {
                            // A non-numeric LastFaceLabelCount makes int.Parse throw. The catch
                            // below logs it, and the XML has already been assigned at this point,
                            // so it stays loaded.
                            int faceLabelCount = int.Parse(element.Value);
                            AssocHandler.InititializeFaceLabelCounter(faceLabelCount);
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.Log("Exception when reading stored associativity information");
                        Logger.LogException(e);
                    }
                }
            }

            List<string> result = new List<string>();

            this.ExportModel(uiapp);
            // The save and the file list depend only on LastError being blank. Exceptions that
            // ExportModel logs without setting LastError still count as success here.
            if (string.IsNullOrWhiteSpace(this.LastError))
            {
                result = new List<string>(this.exportedGeometry);
                if (AssocHandler.XMLAssocInformation != null)
                {
                    // The XML saved here is the one that the finally block of ExportModel rebuilt
                    // through CreateXmlAssocInformation, not the one parsed above.
                    AssocHandler.XMLAssocInformation.Save(assocFileName, SaveOptions.None);
                }
            }

            // Two NUL characters are appended even when LastWarnings is empty, unlike in
            // SetEquationsRequest, which appends them only to a non-empty warning.
            this.LastWarnings = this.LastWarnings + '\0' + '\0';
            var listWithRenamedFilenames = new List<string>();
            foreach (var fileName in result)
            {
                // Only SAT entries drive the loop, so a TXT entry is carried over only as the
                // companion of a SAT. Standalone TXT entries in result are dropped from the
                // returned list.
                if (fileName.ToUpper().EndsWith(".SAT"))
                {
                    string newSatName;
                    string newTxtName;
                    // This gets a new SAT name and a new TXT name, so a pair of exported files
                    // keeps travelling together under new names.
                    BidirectionalBaseHandler.GetTempFileName(".sat", out newSatName, ".txt", out newTxtName);
                    File.Move(fileName, newSatName);
                    listWithRenamedFilenames.Add(newSatName);
                    // The companion path is derived from the lower-cased SAT path, e.g.
                    // "C:\Exp\Ab1.SAT" becomes "c:\exp\ab1.txt", and it is moved only if that file
                    // exists.
                    if (File.Exists(fileName.ToLower().Replace(".sat", ".txt")))
                    {
                        File.Move(fileName.ToLower().Replace(".sat", ".txt"), newTxtName);
                        listWithRenamedFilenames.Add(newTxtName);
                    }
                }
            }

            BidirectionalHandler.WriteAssocDebugData(listWithRenamedFilenames);
            return listWithRenamedFilenames;
        }

        /// <summary>
        /// Exports the model.
        /// </summary>
        /// <param name="uiapp">The uiapp.</param>
        internal void ExportModel(UIApplication uiapp)
        {
            // These are declared outside the try so the cleanup in its finally can delete temporary
            // views and restore settings.
            string synchronizationView = string.Empty;
            string massSynchronizationView = string.Empty;
            var temporaryViews = new List<ElementId>();

            // These hold the original settings until the finally block writes them back. The flag
            // makes sure the mass display override is restored only when it was actually changed.
            bool volumesSetting = false;
            bool changedMassDisplaySetting = false;
            MassDisplayTemporaryOverrideType originalMassDisplayTemporaryOverrideType = MassDisplayTemporaryOverrideType.NoOverride;

            try
            {
                // Clearing the list first keeps files from a previous Execute on this request out
                // of the new result.
                this.exportedGeometry.Clear();

                UIDocument uidoc = uiapp.ActiveUIDocument;

                try
                {
                    using (Transaction transaction = new Transaction(uidoc.Document))
                    {
                        var doc = uidoc.Document;
                        // ComputeVolumes is forced on for the duration of the export, and the
                        // previous value is kept in volumesSetting.
                        transaction.Start("Turn on volume computation settings");
                        AreaVolumeSettings avs = AreaVolumeSettings.GetAreaVolumeSettings(doc);
                        volumesSetting = avs.ComputeVolumes;
                        avs.ComputeVolumes = true;
                        transaction.Commit();
                    }

                    // The override is cleared only when one is set. NoOverride is left untouched,
                    // so nothing has to be restored in that case.
                    if (uidoc.Document.MassDisplayTemporaryOverride != MassDisplayTemporaryOverrideType.NoOverride)
                    {
                        changedMassDisplaySetting = true;
                        using (Transaction transaction = new Transaction(uidoc.Document))
                        {
                            var doc = uidoc.Document;
                            transaction.Start("Setting show mass by view settings");
                            originalMassDisplayTemporaryOverrideType = doc.MassDisplayTemporaryOverride;
                            doc.MassDisplayTemporaryOverride = MassDisplayTemporaryOverrideType.NoOverride;
                            transaction.Commit();
                        }
                    }

                    using (Transaction transaction = new Transaction(uidoc.Document))
                    {
                        transaction.Start("Set Active Configuration");
                        // Populates BidirectionalBaseHandler.ActiveConfiguration, which every step
                        // below reads. A NullReferenceException here or in the steps above maps to
                        // the "No_active_configuration_found" error key.
                        BidirectionalBaseHandler.SetActiveConfiguration(uidoc.Document);
                        transaction.Commit();
                    }
                }
                catch (NullReferenceException nullRefEx)
                {
                    Logger.LogException(nullRefEx);
                    this.LastError = "No_active_configuration_found";
                    return;
                }
                catch (Exception ex)
                {
                    Logger.LogException(ex);
                    this.LastError = ex.Message;
                    return;
                }

                var massSync = BidirectionalBaseHandler.ActiveConfiguration.CompiledElements.MassSynchronization;
                var viewSynchronization = BidirectionalBaseHandler.ActiveConfiguration.CompiledElements.ViewSynchronization;
                // Each flag treats a null collection the same as an empty one.
                bool hasMasses = massSync != null && massSync.MassElements != null && massSync.MassElements.Count != 0;
                bool hasSpaces = BidirectionalBaseHandler.ActiveConfiguration.CompiledElements.SpatialElementsIds != null
                                 && BidirectionalBaseHandler.ActiveConfiguration.CompiledElements.SpatialElementsIds.Count() != 0;
                // A selected view counts only when view synchronization is on and the first entry
                // has both a name and a unique id; the later entries are not checked.
                bool hasSelectedView = viewSynchronization.SynchronizeView &&
                                       viewSynchronization.SelectedView != null
                                       && viewSynchronization.SelectedView.Any()
                                       && !string.IsNullOrEmpty(viewSynchronization.SelectedView.First().Name)
                                       && !string.IsNullOrEmpty(viewSynchronization.SelectedView.First().UniqueId);
                // && binds tighter than ||, so the export stops in two cases. One is sync off with
                // no masses and no spaces; the other is sync on without a usable selected view.
                // For example, sync off with two masses passes, and sync on with an unnamed first
                // view fails.
                if (!hasMasses && !hasSpaces && !viewSynchronization.SynchronizeView
                    || viewSynchronization.SynchronizeView && !hasSelectedView)
                {
                    Logger.Log("The active configuration contains no rooms or mass elements");
                    this.LastError = "The_active_configuration_is_empty";
                    return;
                }

                ////Resets the associativity information
                AssocHandler.ElementAssocInfos.Clear();
                AssocHandler.SpatialElementAssocInfos.Clear();
                AssocHandler.EnergySurfaceAssocInfos.Clear();
                AssocHandler.EnergyOpeningAssocInfos.Clear();
                AssocHandler.SurfaceAssocInfos.Clear();

                // Masses are exported only with view synchronization off. Selected views need it
                // on, so within one run the mass view and the duplicated views never both exist.
                if (!viewSynchronization.SynchronizeView)
                {
                    if (hasMasses)
                    {
                        string msg = string.Empty;
                        try
                        {
                            msg = "Export Mass Geometry For Synchronization";

                            using (Transaction transaction = new Transaction(uidoc.Document))
                            {
                                var doc = uidoc.Document;
                                Logger.Log(msg);
                                transaction.Start(msg);
                                // A random file name serves as the view name so the temporary view
                                // gets a name that is unlikely to clash with existing views.
                                var viewName = Path.GetRandomFileName();
                                View view = ViewUtils.GetView(viewName, doc, ViewDetailLevel.Medium);
                                if (view != null)
                                {
                                    // The unique id is recorded before
                                    // CreateViewForMassSynchronization replaces the local view
                                    // reference, so the finally block deletes the view created by
                                    // GetView.
                                    massSynchronizationView = view.UniqueId;
                                    view = ViewUtils.CreateViewForMassSynchronization(doc, view, massSync);
                                    var expoter = new ExportMassesForModelling();
                                    var exportedFileNames = expoter.Export(doc, view, massSync);
                                    if (null != exportedFileNames)
                                    {
                                        this.exportedGeometry.AddRange(exportedFileNames);
                                    }
                                }

                                transaction.Commit();
                            }
                        }
                        catch (Exception e)
                        {
                            Logger.LogException(e);
                        }
                    }
                }

                if (hasSelectedView)
                {
                    string msg = string.Empty;
                    try
                    {
                        msg = "Export Selected View For Synchronization";

                        foreach (var viewInfo in viewSynchronization.SelectedView)
                        {
                            using (Transaction transaction = new Transaction(uidoc.Document))
                            {
                                var doc = uidoc.Document;
                                Logger.Log(msg);
                                transaction.Start(msg);
                                // The view is matched by name alone, taking the first view whose
                                // Name equals the stored name. The stored UniqueId is not used
                                // here.
                                View view = new FilteredElementCollector(doc)
                                    .OfClass(typeof(View))
                                    .Cast<View>().Where(v => v.Name == viewInfo.Name).FirstOrDefault();
                                if (null == view)
                                {
                                    // Continuing leaves this transaction uncommitted, so it is
                                    // rolled back on dispose. The error stays set, so ExportModel2
                                    // returns an empty list even if other views export.
                                    this.LastError = "Cannot_find_the_selected_3D_view";
                                    continue;
                                }

                                // Exporting from a duplicate keeps the user's view unchanged. The
                                // duplicate id is recorded so the finally block deletes it.
                                ElementId duplicatedViewId = view.Duplicate(ViewDuplicateOption.Duplicate);
                                if (duplicatedViewId != ElementId.InvalidElementId)
                                {
                                    temporaryViews.Add(duplicatedViewId);
                                }

                                View duplicatedView = uidoc.Document.GetElement(duplicatedViewId) as View;
                                if (null == duplicatedView)
                                {
                                    this.LastError = "Cannot_find_the_selected_3D_view";
                                }
                                else
                                {
                                    var viewsToExport = new List<ElementId>();
                                    viewsToExport.Add(duplicatedView.Id);
                                    // The dot is removed from the random name, e.g. "ab12cd34.xyz"
                                    // becomes "ab12cd34xyz", and the result is used as the base
                                    // name of the exported SAT.
                                    var fileName = Path.GetRandomFileName().Replace(".", "");

                                    Directory.CreateDirectory(LiveLinkForRevitUtils.SynchronizationOptions.ExportFolder);
                                    var satOpt = new SATExportOptions();

                                    Directory.CreateDirectory(LiveLinkForRevitUtils.SynchronizationOptions.ExportFolder);

                                    List<string> exportedFiles = new List<string>();

                                    var opt = new Options();
                                    opt.ComputeReferences = true;
                                    opt.View = duplicatedView;
                                    // Builds the associativity mapping for the duplicated view and
                                    // returns the geometry files it wrote. The geometry options
                                    // request references and are scoped to that view.
                                    exportedFiles = ExportElementsForModelling.CreateViewSyncMapping(
                                        duplicatedView,
                                        opt,
                                        fileName,
                                        BidirectionalBaseHandler.ActiveConfiguration,
                                        new LiveLinkForRevitUtils.RevitUIProgressPresenter(),
                                        errorDialogUtils.Localization);

                                    // doc.Export runs only when the view has exportable elements,
                                    // so a view with none adds no SAT from this step.
                                    if (ExportElementsForModelling
                                            .GetExportableElementsInView(doc, duplicatedView, opt, new List<ElementId>()).Any())
                                    {
                                        var re1 = doc.Export(LiveLinkForRevitUtils.SynchronizationOptions.ExportFolder, fileName, viewsToExport, satOpt);
                                        if (re1)
                                        {
                                            // to make sure the SAT export is not empty.
                                            var satFile = Path.Combine(LiveLinkForRevitUtils.SynchronizationOptions.ExportFolder, fileName + ".sat");
                                            // When the exported SAT has four lines or fewer, the
                                            // matching TXT is removed from the mapping files, but
                                            // the SAT itself is still added below.
                                            if (File.ReadLines(satFile).Count() <= 4 && exportedFiles.Contains(satFile.Replace(".sat", ".txt")))
                                            {
                                                exportedFiles.Remove(satFile.Replace(".sat", ".txt"));
                                            }

                                            this.exportedGeometry.Add(satFile);
                                        }
                                    }

                                    if (exportedFiles.Any())
                                    {
                                        // SAT files in the mapping list with four lines or fewer
                                        // are dropped together with their TXT counterparts before
                                        // the rest is added.
                                        var toRemove = exportedFiles.Where(file =>
                                            file.EndsWith(".sat") && File.ReadLines(file).Count() <= 4).ToList();
                                        foreach (var file in toRemove)
                                        {
                                            exportedFiles.Remove(file);
                                            exportedFiles.Remove(file.Replace(".sat", ".txt"));
                                        }

                                        this.exportedGeometry.AddRange(exportedFiles);
                                    }
                                }

                                transaction.Commit();
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.LogException(e);
                    }
                }

                using (Transaction transaction = new Transaction(uidoc.Document))
                {
                    var doc = uidoc.Document;
                    transaction.Start("Export Geometry For Synchronization");

                    // Spaces, energy geometry and bounding elements are exported only with view
                    // synchronization off. In view mode this transaction commits without changes.
                    if (!viewSynchronization.SynchronizeView)
                    {
                        if (hasSpaces)
                        {
                            // The boundary adjacency is handed to AssocHandler before the energy
                            // export. The as-cast leaves null if the configuration holds another
                            // type.
                            AssocHandler.SpatialElementBoundaryAdjacency = BidirectionalHandler.ActiveConfiguration.CompiledElements.SpatialElementsBoundaryAdjacency as SpatialElementsBoundaryAdjacency;
                            try
                            {
                                // A failed energy export is only logged, and the element export
                                // below still runs.
                                ExportEnergyGeometryForModelling.Export(uidoc.Document, BidirectionalBaseHandler.Bidirectionalhandler.SynchronizationOptions, BidirectionalBaseHandler.ActiveConfiguration);
                            }
                            catch (Exception e)
                            {
                                Logger.LogException(e);
                            }

                            if (BidirectionalHandler.ActiveConfiguration.CompiledElements.ContainsElementsForSynchronization || BidirectionalBaseHandler.ActiveConfiguration.SynchronizeRoomBoundingElements)
                            {
                                var viewName = Path.GetRandomFileName();
                                View view = ViewUtils.GetView(viewName, doc, ViewDetailLevel.Medium);
                                if (view != null)
                                {
                                    // The id of the view returned by GetView is kept so the
                                    // finally block can delete it after the export.
                                    synchronizationView = view.UniqueId;
                                    view = ViewUtils.CreateViewForSynchronization(doc, view, BidirectionalBaseHandler.ActiveConfiguration);
                                    var fileNames = ExportElementsForModelling.ExportElementsIn3DView(uidoc.Document, view, BidirectionalHandler.ActiveConfiguration);
                                    if (null != fileNames)
                                    {
                                        foreach (string fileName in fileNames)
                                        {
                                            // Files already in the list are skipped, and a TXT is
                                            // added only alongside a newly added SAT that has one
                                            // on disk.
                                            if (!this.exportedGeometry.Contains(fileName))
                                            {
                                                this.exportedGeometry.Add(fileName);

                                                var originalTextFile = fileName.Replace(".sat", ".txt");
                                                if (File.Exists(originalTextFile))
                                                {
                                                    this.exportedGeometry.Add(originalTextFile);
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            ////This is to respect the old behavior of Export and sync model to RENNETOR
                            const string PatternMask = "RENNETOR_EnergyAnalysisSpace_SpaceAndSurfaces.sat";
                            // Picks up any SAT file in the export folder with this exact name,
                            // together with its TXT when present. This adds whatever the energy
                            // export left there under that name.
                            foreach (var originalSatFile in Directory.EnumerateFiles(LiveLinkForRevitUtils.SynchronizationOptions.ExportFolder, PatternMask))
                            {
                                this.exportedGeometry.Add(originalSatFile);
                                var originalTextFile = originalSatFile.Replace(".sat", ".txt");
                                if (File.Exists(originalTextFile))
                                {
                                    this.exportedGeometry.Add(originalTextFile);
                                }
                            }
                        }
                    }

                    transaction.Commit();
                }
            }
            catch (Exception e)
            {
                Logger.LogException(e);
            }
            finally
            {
                // This runs even on the early returns above, so the associativity XML is always
                // rebuilt before ExportModel2 saves it, and the settings are restored.
                AssocHandler.LastSynchronization = DateTime.Now;
                // The timestamp is set before the XML is rebuilt, so the rebuilt XML can carry the
                // time of this run.
                AssocHandler.CreateXmlAssocInformation();

                try
                {
                    // Every cleanup step shares one try, so an exception in one deletion skips the
                    // remaining deletions and the setting restores, and is only logged.
                    if (uiapp != null && !string.IsNullOrEmpty(massSynchronizationView))
                    {
                        var doc = uiapp.ActiveUIDocument.Document;
                        using (Transaction transaction = new Transaction(doc))
                        {
                            transaction.Start("Delete temporary view for synchronization of masses");
                            // The view is looked up again by its unique id, and the returned
                            // element's id is used for the deletion.
                            doc.Delete(doc.GetElement(massSynchronizationView).Id);
                            foreach (var temporaryView in temporaryViews)
                            {
                                doc.Delete(temporaryView);
                            }

                            transaction.Commit();
                        }
                    }

                    // Duplicated views exist only on the view-synchronization path, so they are
                    // deleted here in their own transaction.
                    if (uiapp != null && temporaryViews.Any())
                    {
                        var doc = uiapp.ActiveUIDocument.Document;
                        using (Transaction transaction = new Transaction(doc))
                        {
                            transaction.Start("Delete temporary view for synchronization of view");
                            foreach (var temporaryView in temporaryViews)
                            {
                                doc.Delete(temporaryView);
                            }

                            transaction.Commit();
                        }
                    }

                    if (uiapp != null && !string.IsNullOrEmpty(synchronizationView))
                    {
                        var doc = uiapp.ActiveUIDocument.Document;
                        using (Transaction transaction = new Transaction(doc))
                        {
                            transaction.Start("Delete temporary view for synchronization");
                            doc.Delete(doc.GetElement(synchronizationView).Id);
                            transaction.Commit();
                        }
                    }

                    {
                        // The volume setting is restored whether or not the export succeeded.
                        using (Transaction transaction = new Transaction(uiapp.ActiveUIDocument.Document))
                        {
                            var doc = uiapp.ActiveUIDocument.Document;
                            transaction.Start("Reset volume computation settings");
                            AreaVolumeSettings avs = AreaVolumeSettings.GetAreaVolumeSettings(doc);
                            // If the volume transaction failed before reading the setting,
                            // volumesSetting still holds its initial false and that value is
                            // written back.
                            avs.ComputeVolumes = volumesSetting;
                            transaction.Commit();
                        }
                    }

                    if (changedMassDisplaySetting)
                    {
                        string msg = "Resetting show mass settings";
                        Logger.Log(msg);
                        using (Transaction transaction = new Transaction(uiapp.ActiveUIDocument.Document))
                        {
                            var doc = uiapp.ActiveUIDocument.Document;
                            transaction.Start(msg);

                            // The override saved earlier is written back only when the flag shows
                            // that it was cleared.
                            doc.MassDisplayTemporaryOverride = originalMassDisplayTemporaryOverrideType;
                            transaction.Commit();
                        }
                    }
                }
                catch (Exception e)
                {
                    Logger.LogException(e);
                }
            }
        }
    }
}
