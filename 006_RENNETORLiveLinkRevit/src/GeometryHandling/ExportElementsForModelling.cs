/*
 * Exports Revit geometry as SAT files into SynchronizationOptions.ExportFolder and writes a
 * companion .txt association file for each SAT, returning path lists in which each .txt sits right
 * after its SAT. ExportElementsIn3DView and CreateViewSyncMapping gather ElementAssocInfo records
 * and split off curtain walls, symbol-geometry elements and simplified elements. They hand these
 * to ExporCurtainElements, ExportSymbolElements and CreateSolidElementMass. Temporary views are
 * created in the source document and deleted in finally blocks, while solid masses are built in a
 * separate family document made from the conceptual mass template. Each exported record is
 * labelled with UpdateOldLabels against AssocHandler.XMLAssocInformation and registered in the
 * shared AssocHandler.ElementAssocInfos by UniqueId. Because views are created, hidden and deleted
 * in the given document, callers must have a Revit transaction open on it.
 */
using Autodesk.Revit.DB;
using RENNETOR.LiveLink.Revit.Interfaces;
using LiveLinkForRevitUtils;
using LiveLinkForRevitUtils.AssocHandling;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace RENNETOR.LiveLink.Revit.GeometryHandling
{
    /// <summary>
    /// Holds only static members and no instance state; the only shared state it touches is the
    /// export folder on disk and the AssocHandler registries.
    /// </summary>
    public class ExportElementsForModelling
    {
        /// <summary>
        /// Routes every log call here to the logger owned by AssocHandler, so failures from these
        /// exports land in the same log as the association handling.
        /// </summary>
        private static ILogger Logger => AssocHandler.Logger;

        /// <summary>
        /// Takes a map from each curtain wall id to its panel and mullion ids. For each wall it
        /// makes one temporary view per part, showing the wall and that part, and exports all of
        /// that wall's views in a single SAT call. A second pass finds each part's SAT by its view
        /// name and writes a .txt beside it. Failures for one part are logged and skipped, a
        /// failure elsewhere ends the export with a log entry, and the temporary views are deleted
        /// in every case.
        /// </summary>
        public static List<string> ExporCurtainElements(Document document, Dictionary<ElementId, List<ElementId>> curtainElements, bool createSelections, List<string> elementsWithSelection)
        {
            // Despite its name this collects temporary view ids, which are what document.Export
            // receives; it is reset for every wall.
            ICollection<ElementId> panelIdsToExport = new List<ElementId>();

            // Create the export folder
            Directory.CreateDirectory(SynchronizationOptions.ExportFolder);

            var allExportFiles = new List<string>();

            // Maps each part id to its temporary view name; Add throws for a part id listed twice,
            // and the outer catch then logs and stops the remaining export.
            var nameDictionary = new Dictionary<ElementId, string>();
            // Every temporary view is recorded here as soon as it exists so that the finally block
            // can delete it even when the export throws.
            var tempViewsUniqueIds = new List<string>();
            try
            {
                // Loop through curtain generating one sat file for each
                foreach (var keyValuePair in curtainElements)
                {
                    // The wall id is shown in every part's view so the part keeps its wall context
                    // in the export.
                    var curtainWallId = keyValuePair.Key;
                    // A fresh list per wall keeps one wall's views out of the next wall's export
                    // call.
                    panelIdsToExport = new List<ElementId>();

                    foreach (var elementId in keyValuePair.Value)
                    {
                        // Builds a view name from a random file name with its dot removed, the
                        // part's integer id and a suffix, e.g. "k3j9x2abq1z" + 4711 + "Curtains"
                        // gives "k3j9x2abq1z4711Curtains"; the second pass matches SAT files by
                        // this name.
                        var tempName = Path.GetRandomFileName().Replace(".", "") + elementId.IntegerValue + "Curtains";
                        nameDictionary.Add(elementId, tempName);

                        // A part whose view comes back null still has an entry in nameDictionary,
                        // but no view is exported for it, so its lookup in the second pass finds
                        // no file.
                        var syncView = ViewUtils.GetView(tempName, document, ViewDetailLevel.Medium);
                        if (syncView != null)
                        {
                            tempViewsUniqueIds.Add(syncView.UniqueId);
                            // The returned view replaces the one from GetView and is the one whose
                            // id is exported.
                            syncView = ViewUtils.CreateViewForSynchronization(document, syncView, new List<ElementId> { curtainWallId, elementId }, true);
                            syncView.DetailLevel = ViewDetailLevel.Medium;
                            panelIdsToExport.Add(syncView.Id);
                        }
                    }

                    // Each wall gets its own random prefix, so the "*.sat" search below collects
                    // only the files written by this wall's export call.
                    var fileName = Path.GetRandomFileName().Replace(".", "") + "_Curtains";
                    var curtainExportOptions = new SATExportOptions();

                    // Create the export folder
                    Directory.CreateDirectory(SynchronizationOptions.ExportFolder);
                    // One call exports every part view of this wall; the code expects the
                    // resulting file names to begin with fileName and to end with the view name.
                    document.Export(SynchronizationOptions.ExportFolder, fileName, panelIdsToExport, curtainExportOptions);

                    // Save export files
                    allExportFiles.AddRange(Directory.GetFiles(SynchronizationOptions.ExportFolder,
                        fileName + "*.sat",
                        SearchOption.TopDirectoryOnly));
                }

                // Runs only after every wall has been exported, so every part's SAT already exists
                // when it is looked up by name.
                foreach (var elementIdViewNamePair in nameDictionary)
                {
                    // This try is per part, so a failure for one part is logged and the loop moves
                    // on to the next.
                    try
                    {
                        // Export selection if requested
                        var temp = Directory.GetFiles(SynchronizationOptions.ExportFolder,
                            $"*{elementIdViewNamePair.Value}.sat",
                            SearchOption.TopDirectoryOnly).FirstOrDefault();

                        // If no SAT matched the view name, temp is null and Replace throws, which
                        // the catch below logs for this part alone.
                        var selTemp = temp.Replace(".sat", ".txt");
                        // Puts the .txt path right after its SAT; if the SAT is not in the list,
                        // IndexOf returns -1 and the path goes to index 0.
                        allExportFiles.Insert(allExportFiles.IndexOf(temp) + 1, selTemp);

                        var assocInfo = new AssocOutputInfo(2);
                        // The association record is made for the part element itself, not for the
                        // wall.
                        var eai = new ElementAssocInfo(document.GetElement(elementIdViewNamePair.Key));
                        eai.UpdateOldLabels(AssocHandler.XMLAssocInformation);
                        AssocHandler.ElementAssocInfos.Add(eai.UniqueId, eai);
                        eai.AddAssocMapping(assocInfo);
                        // Only the part's own UniqueId can pass the filter, so the selection list
                        // holds that id when it appears in elementsWithSelection and is empty
                        // otherwise.
                        assocInfo.WriteElementsToFile(selTemp, createSelections, elementsWithSelection.Where(s => s == eai.UniqueId).ToList());
                    }
                    catch (Exception ex)
                    {
                        Logger.LogException(ex);
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception outside the per-part try ends both loops; the files collected so
                // far are still returned.
                Logger.Log("Failed to export curtain geometries ");
                Logger.LogException(ex);
            }
            finally
            {
                // Delete the temporary view
                foreach (var uniqueId in tempViewsUniqueIds)
                {
                    // Looks each view up again by UniqueId and deletes it, so the document keeps
                    // no temporary views after the export.
                    document.Delete(document.GetElement(uniqueId).Id);
                }
            }

            // Every SAT from every wall is listed, each followed by its .txt when one was written.
            return allExportFiles;
        }

        /// <summary>
        /// Makes one temporary view per symbol-geometry element and exports all of them in one SAT
        /// call. Each element is then matched to its file by view name, or to fileName.sat when
        /// only one file came back. Its .txt is written with the boundary selection flag when its
        /// UniqueId is in spatialBoundaryElementIds, and with the element selection flag otherwise.
        /// </summary>
        public static List<string> ExportSymbolElements(Document document, List<ElementAssocInfo> nonSimplifiedSymbolElements, List<string> spatialBoundaryElementIds,
            ConfigurationSettings configurationSettings)
        {
            // Holds the ids of the temporary views to export, not the ids of the symbol elements.
            ICollection<ElementId> elementsToShow = new List<ElementId>();

            // Create the export folder
            Directory.CreateDirectory(SynchronizationOptions.ExportFolder);

            var allExportFiles = new List<string>();

            var tempViewsUniqueIds = new List<string>();
            try
            {
                // Add throws on a repeated UniqueId; the catch then logs the error and nothing
                // more is exported from this call.
                var nameDictionary = new Dictionary<string, string>(); // UniqueId, ViewName
                // Loop through symbols generating one view for each
                foreach (var eai in nonSimplifiedSymbolElements)
                {
                    var elementId = eai.ElementId;

                    var tempName = Path.GetRandomFileName().Replace(".", "");
                    // The view name doubles as the key for finding this element's SAT after the
                    // export.
                    nameDictionary.Add(eai.UniqueId, tempName);

                    // A null view means the element gets no view and so no SAT; the lookup below
                    // then finds no file and skips it.
                    var syncView = ViewUtils.GetView(tempName, document, ViewDetailLevel.Medium);
                    if (syncView != null)
                    {
                        tempViewsUniqueIds.Add(syncView.UniqueId);
                        syncView = ViewUtils.CreateViewForSynchronization(document, syncView, new List<ElementId> { elementId }, true);
                        syncView.DetailLevel = ViewDetailLevel.Medium;
                        elementsToShow.Add(syncView.Id);
                    }
                }

                // Save export files
                var fileName = Path.GetRandomFileName().Replace(".", "") + "_symbols";
                var symbolExportOptions = new SATExportOptions();

                // Create the export folder
                Directory.CreateDirectory(SynchronizationOptions.ExportFolder);
                // A single export covers every symbol view, so all their files share the fileName
                // prefix.
                document.Export(SynchronizationOptions.ExportFolder, fileName, elementsToShow,
                    symbolExportOptions);

                // Only SAT files are listed at this point; the .txt paths are slotted in after
                // every association file has been written.
                allExportFiles.AddRange(
                    Directory.GetFiles(SynchronizationOptions.ExportFolder,
                        fileName + "*.sat",
                        SearchOption.TopDirectoryOnly));

                // Item1 holds the .txt path and Item2 the SAT path it must follow in the returned
                // list.
                var associationFilesToExport = new List<Tuple<string, string>>(); // satFile, txtFile

                foreach (var eai in nonSimplifiedSymbolElements)
                {
                    var assocInfo = new AssocOutputInfo(2);
                    var symbolUniqueId = eai.UniqueId;
                    // Looks up the first record with this UniqueId, which is the current record
                    // because the nameDictionary.Add above rejects repeats.
                    nonSimplifiedSymbolElements.Where(symbol => symbol.UniqueId == symbolUniqueId).FirstOrDefault().AddAssocMapping(assocInfo);

                    // Export selection if requested
                    string temp;
                    var viewName = nameDictionary[symbolUniqueId];
                    // With several files each one is matched by its view-name suffix; with exactly
                    // one, that file is expected to be named fileName.sat.
                    if (allExportFiles.Count != 1)
                    {
                        temp = allExportFiles.Where(file => file.EndsWith($"{viewName}.sat")).FirstOrDefault();
                    }
                    else
                    {
                        temp = allExportFiles.Where(file => file.EndsWith($"{fileName}.sat")).FirstOrDefault();
                    }
                    // An element whose SAT was not found gets no .txt and is left out of the
                    // association list.
                    if (!string.IsNullOrWhiteSpace(temp))
                    {
                        var selTemp = temp.Replace(".sat", ".txt");

                        // Elements that bound spatial elements follow the boundary selection
                        // setting; all others follow the element selection setting.
                        if (spatialBoundaryElementIds.Contains(symbolUniqueId))
                        {
                            assocInfo.WriteElementsToFile(selTemp, configurationSettings.CreateBoundarySelections, new List<string> { symbolUniqueId });
                        }
                        else
                        {
                            assocInfo.WriteElementsToFile(selTemp, configurationSettings.CreateElementsSelections, new List<string> { symbolUniqueId });
                        }

                        associationFilesToExport.Add(new Tuple<string, string>(selTemp, temp));
                    }
                }

                // Add txt files after all sat files
                foreach (var associationFileToExport in associationFilesToExport)
                {
                    // IndexOf is looked up again for each insert, so earlier inserts that shift
                    // positions do not misplace later .txt paths.
                    allExportFiles.Insert(allExportFiles.IndexOf(associationFileToExport.Item2) + 1, associationFileToExport.Item1);
                }
            }
            catch (Exception ex)
            {
                Logger.Log("Failed to export symbol geometries ");
                Logger.LogException(ex);
            }
            finally
            {
                // Delete the temporary view
                foreach (var uniqueId in tempViewsUniqueIds)
                {
                    // Runs whether or not the export succeeded, so the document keeps no temporary
                    // views.
                    document.Delete(document.GetElement(uniqueId).Id);
                }
            }

            return allExportFiles;
        }

        /// <summary>
        /// Instead of building new views, this overload copies syncView once per symbol element. In
        /// each copy it hides the exportable elements of the view and unhides just that symbol,
        /// then exports all the copies in one SAT call. Progress messages are shown only when both
        /// progress and localization are given. File matching and .txt writing follow the other
        /// overload, with one createSelections flag for every element.
        /// </summary>
        public static List<string> ExportSymbolElements(Document document, View syncView, IEnumerable<ElementAssocInfo> symbolElements, IEnumerable<Element> elementsNotAlreadyHidden, bool createSelections, IProgressPresenter progress, ILocalization localization)
        {
            ICollection<ElementId> elementsToShow = new List<ElementId>();

            // Create the export folder
            Directory.CreateDirectory(SynchronizationOptions.ExportFolder);

            var allExportFiles = new List<string>();

            var tempViewsUniqueIds = new List<string>();
            try
            {
                var nameDictionary = new Dictionary<string, string>(); // UniqueId, ViewName

                // Only elements that CanBeHidden reports as hideable in syncView go into this
                // list; it is enumerated here once and reused for every copy.
                var elementsNotAlreadyHiddenIds = elementsNotAlreadyHidden.Where(e => e.CanBeHidden(syncView)).Select(e => e.Id).ToList();

                // Loop through symbols generating one view for each
                var processingLabel = localization.Localize("Synchronizing_geometry");
                // The counter cycles 0, 1, 2 and then resets, so successive messages end in ".",
                // "..", "...", "." and so on.
                string[] threeDotSyntax = { ".", "..", "..." };
                int dotCounter = 0;
                foreach (var eai in symbolElements)
                {
                    var tempName = Path.GetRandomFileName().Replace(".", "");
                    nameDictionary.Add(eai.UniqueId, tempName);

                    // Get a copy of the active view for the geometries
                    var duplicatedView = document.GetElement(syncView.Duplicate(ViewDuplicateOption.Duplicate)) as View;
                    duplicatedView.Name = tempName;
                    if (duplicatedView != null)
                    {
                        // Recorded right away so that the finally block removes this copy even if
                        // a later step fails.
                        tempViewsUniqueIds.Add(duplicatedView.UniqueId);
                        if (elementsNotAlreadyHiddenIds.Any())
                        {
                            // Hides every listed element in the copy; the call is skipped when the
                            // list is empty.
                            duplicatedView.HideElements(elementsNotAlreadyHiddenIds);
                        }

                        // Unhiding only the current symbol leaves that symbol visible in the copy,
                        // along with anything that was never in the hide list.
                        duplicatedView.UnhideElements(new List<ElementId> { eai.ElementId });

                        elementsToShow.Add(duplicatedView.Id);
                    }

                    // Update progress bar
                    if (progress != null && localization != null)
                    {
                        // The dot suffix comes from the cycling counter, so the message changes on
                        // each symbol even when names repeat.
                        progress.ProgressMessage = $"{processingLabel}: {eai.Name} {threeDotSyntax[dotCounter++]}";
                        if (dotCounter > 2)
                            dotCounter = 0;
                    }
                }

                // Save export files
                var fileName = Path.GetRandomFileName().Replace(".", "") + "_symbols";
                var symbolExportOptions = new SATExportOptions();

                // Create the export folder
                Directory.CreateDirectory(SynchronizationOptions.ExportFolder);

                // Shown once before the single export call, which covers every copied view.
                if (progress != null && localization != null)
                    progress.ProgressMessage = $"{localization.Localize("Exporting")}";
                // The code expects every copy's SAT file to begin with fileName and end with that
                // copy's view name, as the lookup below requires.
                document.Export(SynchronizationOptions.ExportFolder, fileName, elementsToShow,
                    symbolExportOptions);

                allExportFiles.AddRange(
                    Directory.GetFiles(SynchronizationOptions.ExportFolder,
                        fileName + "*.sat",
                        SearchOption.TopDirectoryOnly));

                var associationFilesToExport = new List<Tuple<string, string>>(); // satFile, txtFile
                foreach (var eai in symbolElements)
                {
                    // Export selection if requested
                    if (progress != null && localization != null)
                    {
                        // Shown once per element while its association file is written.
                        progress.ProgressMessage = $"{localization.Localize("Create_selection")}: {eai.Name}";
                    }
                    var assocInfo = new AssocOutputInfo(2);
                    var symbolUniqueId = eai.UniqueId;
                    // Because nameDictionary.Add rejects repeated UniqueIds, this first match is
                    // the current record.
                    symbolElements.Where(symbol => symbol.UniqueId == symbolUniqueId).FirstOrDefault().AddAssocMapping(assocInfo);

                    // Export selection if requested
                    string temp;
                    var viewName = nameDictionary[symbolUniqueId];
                    // Same rule as the other overload: several files are matched by view-name
                    // suffix, and a single file is matched as fileName.sat.
                    if (allExportFiles.Count != 1)
                    {
                        temp = allExportFiles.Where(file => file.EndsWith($"{viewName}.sat")).FirstOrDefault();
                    }
                    else
                    {
                        temp = allExportFiles.Where(file => file.EndsWith($"{fileName}.sat")).FirstOrDefault();
                    }
                    if (!string.IsNullOrWhiteSpace(temp))
                    {
                        var selTemp = temp.Replace(".sat", ".txt");
                        // The selection list holds just this symbol's UniqueId, and
                        // createSelections decides whether it becomes a selection.
                        assocInfo.WriteElementsToFile(selTemp, createSelections, new List<string> { symbolUniqueId });
                        associationFilesToExport.Add(new Tuple<string, string>(selTemp, temp));
                    }
                }

                // Add txt files after all sat files
                foreach (var associationFileToExport in associationFilesToExport)
                {
                    // Each .txt lands directly after its own SAT, because the index is recomputed
                    // for every insert.
                    allExportFiles.Insert(allExportFiles.IndexOf(associationFileToExport.Item2) + 1, associationFileToExport.Item1);
                }
            }
            catch (Exception ex)
            {
                Logger.Log("Failed to export symbol geometries ");
                Logger.LogException(ex);
            }
            finally
            {
                // Delete the temporary views
                foreach (var uniqueId in tempViewsUniqueIds)
                {
                    // Deletes the copied views by UniqueId once the export ends, whether or not it
                    // succeeded.
                    document.Delete(document.GetElement(uniqueId).Id);
                }
            }

            return allExportFiles;
        }

        /// <summary>
        /// Exports a 3D view plus the geometry it cannot carry directly. Curtain walls adjacent to
        /// spatial elements are taken out and exported per panel and mullion. Room-bounding
        /// elements are added when enabled, and symbol-geometry elements are hidden in the view and
        /// exported separately. The view itself is then exported to one SAT. Simplified symbol
        /// instances are unioned into their own masses, and box-simplified elements become extruded
        /// boxes in one shared mass. Finally the remaining records are written to the view's .txt.
        /// The method hides elements in the view and edits the compiler's element collections as it
        /// goes.
        /// </summary>
        public static List<string> ExportElementsIn3DView(Document document, View view, ConfigurationSettings configurationSettings)
        {
            var exportedfiles = new List<string>();
            List<ElementId> elementsToExport = new List<ElementId>();
            List<ElementAssocInfo> elementAssocInfos = new List<ElementAssocInfo>();
            List<string> spatialBoundaryElementIds = new List<string>();

            // CompiledElements is used as a ConfigurationSettingsElementsCompiler, whose
            // non-simplified, simplified and box-simplified id sets drive every branch below.
            var compiler = configurationSettings.CompiledElements as ConfigurationSettingsElementsCompiler;
            var createElementSelections = compiler.CreateElementSelections;
            var spatialElementsBoundaryAdjacency = compiler.SpatialElementsBoundaryAdjacency as SpatialElementsBoundaryAdjacency;

            // Handle curtain systems
            List<ElementId> curtainWallsIds = new List<ElementId>();
            IEnumerable<ElementId> allAdjacentCurtainWalls = null;
            var curtaiWallsUniqueId = new List<string>();
            if (spatialElementsBoundaryAdjacency != null)
            {
                // Kept outside the if so the room-bounding step below can leave these curtain
                // walls out of the view association list.
                allAdjacentCurtainWalls = spatialElementsBoundaryAdjacency.GetAllAdjacents(SpatialBoundaryType.CurtainWalls);
                // Only curtain walls that are also due for non-simplified export are split into
                // parts.
                curtainWallsIds = compiler.NonSimplifiedElements.Where(id => allAdjacentCurtainWalls.Contains(id)).ToList();

                var curtainWallPanelIds = new List<ElementId>();
                var panelIdLists = new Dictionary<ElementId, List<ElementId>>();
                var curtainPanelsToSelect = new List<string>();

                // curtainWallsIds was materialised with ToList, so removing ids from
                // NonSimplifiedElements inside this loop does not disturb the iteration.
                foreach (var id in curtainWallsIds)
                {
                    var wall = document.GetElement(id) as Wall;
                    // Walls without a curtain grid are not split and stay in
                    // NonSimplifiedElements, so they go out with the view export.
                    if (wall != null && wall.CurtainGrid != null)
                    {
                        curtaiWallsUniqueId.Add(wall.UniqueId);
                        curtainWallPanelIds.Add(id);
                        var panelId = wall.CurtainGrid.GetPanelIds();
                        if(!panelIdLists.ContainsKey(id))
                        {
                            panelIdLists.Add(id, new List<ElementId>());
                        }
                        // Panels and mullions are both listed under the wall, so each one gets its
                        // own view in ExporCurtainElements.
                        panelIdLists[id].AddRange(panelId);
                        var mullionId = wall.CurtainGrid.GetMullionIds();
                        panelIdLists[id].AddRange(mullionId);

                        // A selection requested for the wall is passed on to its panels and
                        // mullions, and the wall's own entry is dropped so the view's .txt does
                        // not select it as well.
                        if (createElementSelections.Contains(wall.UniqueId))
                        {
                            curtainPanelsToSelect.AddRange(panelId.Select(partId => document.GetElement(partId).UniqueId));
                            curtainPanelsToSelect.AddRange(mullionId.Select(partId => document.GetElement(partId).UniqueId));
                            createElementSelections.Remove(wall.UniqueId);
                        }

                        // Removing the wall keeps it out of the view's association records, since
                        // its geometry now travels in the per-part curtain files.
                        compiler.NonSimplifiedElements.Remove(id);
                    }
                }

                if (panelIdLists.Any())
                {
                    // The curtain parts use the element selection setting, and only parts of walls
                    // that had a requested selection are selected.
                    var exportedCurtainFiles = ExporCurtainElements(document, panelIdLists, configurationSettings.CreateElementsSelections, curtainPanelsToSelect);
                    exportedfiles.AddRange(exportedCurtainFiles);
                }
            }

            // Room-bounding elements are added only when adjacency data exists and the settings
            // ask for them.
            if (spatialElementsBoundaryAdjacency != null && configurationSettings.SynchronizeRoomBoundingElements)
            {
                if (allAdjacentCurtainWalls != null)
                {
                    // allAdjacentCurtainWalls is null here only if GetAllAdjacents returned null;
                    // otherwise curtain walls are excluded both by id and by UniqueId.
                    elementsToExport.AddRange(spatialElementsBoundaryAdjacency.GetAllAdjacents(false).Where(id => !allAdjacentCurtainWalls.Contains(id)).ToList());
                    elementAssocInfos.AddRange(spatialElementsBoundaryAdjacency.GetAssocInfos(document).Where(eai => !curtaiWallsUniqueId.Contains(eai.UniqueId)).ToList());
                }
                else
                {
                    elementsToExport.AddRange(spatialElementsBoundaryAdjacency.GetAllAdjacents(false).ToList());
                    elementAssocInfos.AddRange(spatialElementsBoundaryAdjacency.GetAssocInfos(document).ToList());
                }

                // Every record added so far is room-bounding, so these UniqueIds later pick the
                // boundary selection flag.
                spatialBoundaryElementIds.AddRange(elementAssocInfos.Select(eai => eai.UniqueId));
            }
            // The non-simplified elements left after the curtain wall removal are added; overlap
            // with the room-bounding records is handled by Distinct further down.
            elementAssocInfos.AddRange(compiler.NonSimplifiedElements.Select(id => new ElementAssocInfo(document.GetElement(id))));

            // Export symbol geometry elements
            var symbolGeometries = elementAssocInfos.Where(eai => eai.IsSymbolGeoemtetry).Select(eai => eai.ElementId).ToList();
            var nonSimplifiedSymbols = new List<ElementAssocInfo>();
            if (symbolGeometries.Count > 0)
            {
                // Can't handle simplification of symbol geometries so add them to the nonsimplified handling
                nonSimplifiedSymbols = elementAssocInfos.Where(eai => eai.IsSymbolGeoemtetry).Distinct(new ElementAssocInfoComparer()).ToList();
                foreach (var symbol in nonSimplifiedSymbols)
                {
                    symbol.UpdateOldLabels(AssocHandler.XMLAssocInformation);
                    AssocHandler.ElementAssocInfos.Add(symbol.UniqueId, symbol);
                    // RemoveAll drops every copy of the symbol, so none of them reaches the view's
                    // .txt.
                    elementAssocInfos.RemoveAll(eai => eai.UniqueId == symbol.UniqueId); // Remove symbol and exporting the element list
                    // The symbol's selection is handled in its own file, so it is dropped from the
                    // view's selection list.
                    createElementSelections.Remove(symbol.UniqueId); // Remove symbol and export file handling
                }

                // Hidden before the view export below, so the symbol geometry does not also appear
                // in the view's SAT.
                view.HideElements(symbolGeometries);
                var exportedSymbolFiles = ExportSymbolElements(document, nonSimplifiedSymbols, spatialBoundaryElementIds, configurationSettings);
                exportedfiles.AddRange(exportedSymbolFiles);
            }

            var elementsToShow = new List<ElementId>();
            Directory.CreateDirectory(SynchronizationOptions.ExportFolder);
            // Uses the same medium detail level as the temporary curtain and symbol views.
            view.DetailLevel = ViewDetailLevel.Medium;
            elementsToShow.Add(view.Id);

            // The view's SAT and .txt share this random base name; the .txt is later found by
            // replacing ".sat" with ".txt" on filename.sat.
            string filename = Path.GetRandomFileName().Replace(".", "");
            var viewExportOptions = new SATExportOptions();

            // Create the export folder
            Directory.CreateDirectory(SynchronizationOptions.ExportFolder);
            document.Export(SynchronizationOptions.ExportFolder, filename, elementsToShow,
                viewExportOptions);

            // Computed after the symbol records were removed, so it covers only records still
            // bound for the view's .txt.
            var elementsMissingFaces = elementAssocInfos.Where(eai => !eai.HasFaces()).Select(eai => eai.ElementId).ToList();
            // elementsToExport now holds the room-bounding ids and the non-simplified ids that
            // remain after the curtain wall removal.
            elementsToExport.AddRange(compiler.NonSimplifiedElements);

            // Gives each unioned mass a distinct name, "0_unioned_symbol_geometry",
            // "1_unioned_symbol_geometry" and so on; it advances only when a union exists.
            var ceiligCount = 0;
            if (compiler.SimplifiedElements.Count > 0)
            {
                // Add the simplified elements to the element to export
                var simplifiedAssocInfos = new List<ElementAssocInfo>();
                simplifiedAssocInfos.AddRange(compiler.SimplifiedElements.Select(id => new ElementAssocInfo(document.GetElement(id))));
                foreach (var eai in simplifiedAssocInfos)
                {
                    if (eai.IsSymbolGeoemtetry)
                    {
                        // Symbol instances without a point location are skipped, since the mass is
                        // positioned from that point and its rotation.
                        if (!(document.GetElement(eai.ElementId).Location is LocationPoint location))
                        {
                            continue;
                        }

                        // Union the geometries of corresponding symbols of the symbol instances
                        eai.UnionSymbolGeometry(document, 0.1);
                        if (eai.UnionedSymbolGeometry != null)
                        {
                            var createSelection = createElementSelections.Contains(eai.UniqueId);
                            // Each unioned instance gets its own mass document and SAT, placed at
                            // the instance's location.
                            var allExportedFiles = CreateSolidElementMass(document, $"{ceiligCount++}_unioned_symbol_geometry", eai.UnionedSymbolGeometry, createSelection, location);

                            if (allExportedFiles.Count > 0)
                            {
                                exportedfiles.AddRange(allExportedFiles);
                            }
                        }
                    }
                }
            }

            // Each box-simplified element is replaced by an axis-aligned box extruded from its
            // bounding box, and every box goes into one shared mass document.
            if (compiler.BoundingBoxSimplifiedElements.Count > 0)
            {
                var boundingBoxSimplifiedAssocInfos = new List<ElementAssocInfo>();
                boundingBoxSimplifiedAssocInfos.AddRange(compiler.BoundingBoxSimplifiedElements.Select(id => new ElementAssocInfo(document.GetElement(id))));
                // Create simplified solids
                var numberOfSolids = boundingBoxSimplifiedAssocInfos.Count;
                // solids, viewNames, simpliefiedAssocInfos and createSelections are filled
                // together, so the same index names the same element in each;
                // CreateSolidElementMass depends on this.
                var solids = new List<Solid>(numberOfSolids);
                var viewNames = new List<string>(numberOfSolids);
                var categoryFilter = new ElementCategoryFilter(BuiltInCategory.OST_CLines);
                var simpliefiedAssocInfos = new List<ElementAssocInfo>();
                var createSelections = new List<bool>();
                foreach (var eai in boundingBoxSimplifiedAssocInfos)
                {
                    var element = document.GetElement(eai.ElementId);

                    // Elements in the OST_CLines category produce no box.
                    if (!categoryFilter.PassesFilter(element) && element != null)
                    {
                        var isImportInstance = element is ImportInstance;
                        if (!isImportInstance)
                        {
                            // Other elements use their bounding box in this view.
                            var boundingBox = element.get_BoundingBox(view);
                            var origo = boundingBox.Min;
                            var lengthX = boundingBox.Max.X - boundingBox.Min.X;
                            var lengthY = boundingBox.Max.Y - boundingBox.Min.Y;
                            var lengthZ = boundingBox.Max.Z - boundingBox.Min.Z;

                            // Builds a rectangle at the box's minimum Z, e.g. Min (0,0,0) and Max
                            // (2,3,4) give corners (0,0,0), (2,0,0), (2,3,0), (0,3,0), which are
                            // then extruded 4 along Z.
                            XYZ p1 = new XYZ(origo.X, origo.Y, origo.Z);
                            XYZ p2 = new XYZ(origo.X + lengthX, origo.Y, origo.Z);
                            XYZ p3 = new XYZ(origo.X + lengthX, origo.Y + lengthY, origo.Z);
                            XYZ p4 = new XYZ(origo.X, origo.Y + lengthY, origo.Z);
                            List<CurveLoop> profile = new List<CurveLoop>();
                            CurveLoop curveLoop = new CurveLoop();
                            curveLoop.Append(Line.CreateBound(p1, p2));
                            curveLoop.Append(Line.CreateBound(p2, p3));
                            curveLoop.Append(Line.CreateBound(p3, p4));
                            curveLoop.Append(Line.CreateBound(p4, p1));
                            profile.Add(curveLoop);

                            Solid newSolid = null;
                            try
                            {
                                // If the extrusion throws, the failure is logged and the element
                                // gets no box, so its record stays in the view's association list.
                                newSolid = GeometryCreationUtilities.CreateExtrusionGeometry(
                                profile, XYZ.BasisZ, lengthZ
                                );
                            }
                            catch (Exception ex)
                            {
                                Logger.Log("Failed to box simplify " + element.Name);
                                Logger.LogException(ex);
                            }
                            if (newSolid != null)
                            {
                                solids.Add(newSolid);
                                // The element type name from ElementType.Item2 becomes the
                                // selection name of the box in the mass file.
                                viewNames.Add(eai.ElementType.Item2);
                                simpliefiedAssocInfos.Add(eai);
                                // The box is selected in the mass file when the element's UniqueId
                                // has a requested selection.
                                createSelections.Add(createElementSelections.Contains(eai.UniqueId));
                            }
                        }
                        else if (isImportInstance)
                        {
                            ImportInstance importInstance = element as ImportInstance;
                            if (importInstance != null)
                            {
                                // Import instances use their model bounding box (no view), and the
                                // box is built the same way.
                                var boundingBox = element.get_BoundingBox(null);
                                var origo = boundingBox.Min;
                                var lengthX = boundingBox.Max.X - boundingBox.Min.X;
                                var lengthY = boundingBox.Max.Y - boundingBox.Min.Y;
                                var lengthZ = boundingBox.Max.Z - boundingBox.Min.Z;

                                XYZ p1 = new XYZ(origo.X, origo.Y, origo.Z);
                                XYZ p2 = new XYZ(origo.X + lengthX, origo.Y, origo.Z);
                                XYZ p3 = new XYZ(origo.X + lengthX, origo.Y + lengthY, origo.Z);
                                XYZ p4 = new XYZ(origo.X, origo.Y + lengthY, origo.Z);
                                List<CurveLoop> profile = new List<CurveLoop>();
                                CurveLoop curveLoop = new CurveLoop();
                                curveLoop.Append(Line.CreateBound(p1, p2));
                                curveLoop.Append(Line.CreateBound(p2, p3));
                                curveLoop.Append(Line.CreateBound(p3, p4));
                                curveLoop.Append(Line.CreateBound(p4, p1));
                                profile.Add(curveLoop);

                                Solid newSolid = null;
                                try
                                {
                                    newSolid = GeometryCreationUtilities.CreateExtrusionGeometry(
                                    profile, XYZ.BasisZ, lengthZ
                                    );
                                }
                                catch (Exception ex)
                                {
                                    Logger.Log("Failed to box simplify " + element.Name);
                                    Logger.LogException(ex);
                                }
                                if (newSolid != null)
                                {
                                    solids.Add(newSolid);
                                    viewNames.Add(eai.ElementType.Item2);
                                    simpliefiedAssocInfos.Add(eai);
                                    createSelections.Add(createElementSelections.Contains(eai.UniqueId));
                                }
                            }
                        }
                    }
                }

                // Remove the assoc infos with simplified geometry
                foreach (var item in simpliefiedAssocInfos)
                {
                    // Only elements that got a box lose their view association; elements that
                    // failed stay in it.
                    elementAssocInfos.Remove(item);
                }

                // Creates a dwg that can be opened when saved as family
                List<string> allExportedFiles = CreateSolidElementMass(document, "Simplified_elements", solids, viewNames, configurationSettings.CreateElementsSelections, createSelections);

                if (allExportedFiles.Count > 0)
                {
                    exportedfiles.AddRange(allExportedFiles);
                }
            }

            var elementAssocInfoComparer = new ElementAssocInfoComparer();
            // Records are collapsed with ElementAssocInfoComparer and then keyed by ElementId for
            // the membership test below.
            var distinctElementAssocInfos = elementAssocInfos.Distinct(elementAssocInfoComparer).ToList();
            var elementAssocInfoDictionary = distinctElementAssocInfos.ToDictionary(eai => eai.ElementId);
            // Deferred query: it keeps each distinct id to export that has a record and either has
            // faces or is a symbol, maps it to its first record, and runs only when the loop below
            // enumerates it.
            var exportAssocInfos = elementsToExport
                .Distinct()
                .Where(id => elementAssocInfoDictionary.ContainsKey(id) && (!elementsMissingFaces.Contains(id) || symbolGeometries.Contains(id))).Select(id => elementAssocInfos.Where(eai => eai.ElementId == id).FirstOrDefault());

            // The view's SAT has been exported either way, but it enters the returned list and
            // gets a .txt only when records remain.
            if (elementAssocInfos.Count > 0)
            {
                var assocInfo = new AssocOutputInfo(2);
                // The path expects the export above to have written filename.sat directly in the
                // export folder.
                string viewFileName = Path.Combine(SynchronizationOptions.ExportFolder, filename + ".sat");
                foreach (var eai in exportAssocInfos)
                {
                    eai.UpdateOldLabels(AssocHandler.XMLAssocInformation);
                    AssocHandler.ElementAssocInfos.Add(eai.UniqueId, eai);
                    eai.AddAssocMapping(assocInfo);
                }
                // The view's .txt is not added to the returned list here.
                exportedfiles.Add(viewFileName);

                // Symbols that were exported on their own are taken out of the boundary list, so
                // the view's .txt does not select them.
                spatialBoundaryElementIds.RemoveAll(sbe => nonSimplifiedSymbols.Any(eai => eai.UniqueId == sbe));
                // Boundary ids use the boundary selection flag; the other requested selections
                // exclude boundary ids and use the element selection flag.
                assocInfo.WriteElementsToFile(viewFileName.Replace(".sat", ".txt"), configurationSettings.CreateBoundarySelections, configurationSettings.CreateElementsSelections, spatialBoundaryElementIds, createElementSelections.Where(id => !spatialBoundaryElementIds.Contains(id)).ToList());
            }

            return exportedfiles;
        }

        /// <summary>
        /// Returns the non-type elements in the view that are shown, are model elements outside tag
        /// categories, are not detail lines, curves or arcs, and are not in elementsToDisregard,
        /// provided their geometry is visible element geometry. The filter is deferred, so it runs,
        /// and can throw, whenever the caller enumerates the result, and each enumeration reads the
        /// view's hidden state afresh.
        /// </summary>
        internal static IEnumerable<Element> GetExportableElementsInView(Document document, View view, Options options,
            IList<ElementId> elementsToDisregard)
        {
            var categories = new FilteredElementCollector(document, view.Id).WhereElementIsNotElementType();
            IList<Element> elements = categories.ToElements();

            // If the view is empty there are no elements to export so return an empty collection
            if (!elements.Any())
            {
                // An empty view returns the empty list from the collector itself.
                return elements;
            }

            var exportableElements = elements.Where(e =>
            {
                // Get the Category of the Element
                var category = e.Category;

                // is the element is hidden in the view or is or is not a valid category
                var elementValidForExport = !e.IsHidden(view) &&
                    !category.IsTagCategory &&
                    category.CategoryType == CategoryType.Model &&
                    !(e is DetailLine) && !(e is DetailCurve) && !(e is DetailArc)
                    && (e.get_Geometry(options) != null) && (!elementsToDisregard.Contains(e.Id))
                    && (e.get_Geometry(options).Visibility == Visibility.Visible)
                    && (e.get_Geometry(options).IsElementGeometry);

                return elementValidForExport;
            });

            return exportableElements;
        }

        /// <summary>
        /// Builds the association file for a view whose SAT is named fileName. Parts are added as
        /// records, and under ShowPartsOnly their source elements are left out. Symbol geometry
        /// with faces is hidden in the view and exported through ExportSymbolElements. Every
        /// remaining record with faces is written to fileName.txt. The returned list holds the
        /// symbol files and the view's .txt, but not the view's SAT, which this method does not
        /// write.
        /// </summary>
        public static List<string> CreateViewSyncMapping(View view, Options options, string fileName, ConfigurationSettings configurationSettings, IProgressPresenter progressPresenter, ILocalization localization)
        {
            var exportFilePaths = new List<string>();
            var elementAssocInfos = new List<ElementAssocInfo>();
            var document = view.Document;

            // Handle parts
            var parts = new FilteredElementCollector(document, view.Id).OfCategory(BuiltInCategory.OST_Parts);
            var elements = parts.ToElements();

            IList<ElementId> elementIdsToDisregard = new List<ElementId>();
            if (elements.Any())
            {
                // Add "parent" elements if required
                if (view.PartsVisibility == PartsVisibility.ShowPartsOnly || view.PartsVisibility == PartsVisibility.ShowPartsAndOriginal)
                {
                    // Keeps parts that are shown in the view, are not detail lines or curves, and
                    // have geometry for these options.
                    var noneHiddenParts = elements.Where(e => !e.IsHidden(view) && !(e is DetailLine) && !(e is DetailCurve) && (e.get_Geometry(options) != null));
                    var partElementAssocInfos = new List<ElementAssocInfo>();
                    foreach (Element element in noneHiddenParts)
                    {
                        var part = element as Part;
                        
                        if(progressPresenter != null && localization != null)
                            progressPresenter.ProgressMessage = $"{localization.Localize("Synchronizing_geometry")}: {part.Name}";

                        var sourceIds = part.GetSourceElementIds();
                        if (view.PartsVisibility == PartsVisibility.ShowPartsOnly)
                        {
                            foreach (var linkElementId in sourceIds)
                            {
                                // Under ShowPartsOnly the elements the part was made from are
                                // passed as elementsToDisregard, so the view's records do not hold
                                // both a part and its original element.
                                elementIdsToDisregard.Add(linkElementId.HostElementId);
                            }
                        }

                        partElementAssocInfos.Add(new ElementAssocInfo(element, null, options));
                    }

                    elementAssocInfos.AddRange(partElementAssocInfos);
                }
            }

            IEnumerable<Element> allElementsInView = null;
            try
            {
                // Handle other elements
                allElementsInView = GetExportableElementsInView(document, view, options, elementIdsToDisregard);

                elementAssocInfos.AddRange(allElementsInView.Select(e => new ElementAssocInfo(e, null, options)));
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }

            // Handle symbol geometry elements
            var symbolGeometries = elementAssocInfos.Where(eai => eai.IsSymbolGeoemtetry && eai.HasFaces()).ToList();
            if (symbolGeometries.Count() > 0)
            {
                // Hide symbol geometries in view mapping as they do not have global coordinates
                try
                {
                    // Only symbols that CanBeHidden reports as hideable are hidden; a failure is
                    // logged and the export of symbol files still goes ahead.
                    view.HideElements(symbolGeometries.Where(eai => document.GetElement(eai.ElementId).CanBeHidden(view)).Select(eai => eai.ElementId).ToList());
                }
                catch (Exception ex)
                {
                    Logger.LogException(ex);
                }

                // Export symbol geometries
                foreach (var eai in symbolGeometries)
                {
                    eai.UpdateOldLabels(AssocHandler.XMLAssocInformation);
                    AssocHandler.ElementAssocInfos.Add(eai.UniqueId, eai);
                    // Removed here so the symbols are left out of the view's .txt, since each has
                    // its own file.
                    elementAssocInfos.Remove(eai);
                }
                // allElementsInView is the deferred query, so ExportSymbolElements runs its filter
                // again, and the symbols hidden just above no longer pass the IsHidden check.
                var exportedSymbolFiles = ExportSymbolElements(document, view, symbolGeometries, allElementsInView, configurationSettings.ViewSynchronization.CreateSelections, progressPresenter, localization);
                exportFilePaths.AddRange(exportedSymbolFiles);
            }

            // elements that cannot be exported throw away
            var elementsMissingFaces = elementAssocInfos.Where(eai => !eai.HasFaces()).Select(eai => eai.ElementId).ToList();

            var elementAssocInfoComparer = new ElementAssocInfoComparer();
            var distinctElementAssocInfos = elementAssocInfos.Distinct(elementAssocInfoComparer).ToList();
            var elementAssocInfoDictionary = distinctElementAssocInfos.ToDictionary(eai => eai.ElementId);
            // Deferred query: distinct ids with faces, each mapped to its first record; it is
            // enumerated twice below, once to register and map and once to build the selection
            // list.
            var exportAssocInfos = elementAssocInfos.Select(eai => eai.ElementId)
                .Distinct()
                .Where(id => elementAssocInfoDictionary.ContainsKey(id) && !elementsMissingFaces.Contains(id)).Select(id => elementAssocInfos.Where(eai => eai.ElementId == id).FirstOrDefault());
            // When no records remain, no .txt is written and only symbol files are returned.
            if (elementAssocInfos.Count > 0)
            {
                var assocInfo = new AssocOutputInfo(2);
                string viewFileName = Path.Combine(SynchronizationOptions.ExportFolder, fileName + ".sat");
                foreach (var eai in exportAssocInfos)
                {
                    eai.UpdateOldLabels(AssocHandler.XMLAssocInformation);
                    AssocHandler.ElementAssocInfos.Add(eai.UniqueId, eai);
                    eai.AddAssocMapping(assocInfo);
                }
                var viewFilePath = viewFileName.Replace(".sat", ".txt");
                // Every exported element's UniqueId is offered for selection, and CreateSelections
                // decides whether selections are made.
                assocInfo.WriteElementsToFile(viewFilePath, configurationSettings.ViewSynchronization.CreateSelections, exportAssocInfos.Select(eai => eai.UniqueId).ToList());
                exportFilePaths.Add(viewFilePath);
            }

            return exportFilePaths;
        }

        /// <summary>
        /// Builds a family document from the conceptual mass template and saves it as
        /// exportName.rfa in the export folder. It copies the source units, turns the solid into a
        /// FreeFormElement, and places it with the original rotation and point when a location is
        /// given. It then creates an isometric 3D view and exports that view to exportName.sat with
        /// a .txt beside it, and finally saves and closes the family document. The returned list
        /// holds the SAT path only when the export reports success.
        /// </summary>
        public static List<string> CreateSolidElementMass(Document document, string exportName, Solid solid, bool createSelection, LocationPoint originalLocation = null)
        {
            var exportedfiles = new List<string>();
            bool exportSuccess;

            // Create a temporary document from the template
            string templateLocation = Paths.GetConceptualMassTemplate(document);
            Document tempDocument = document.Application.NewFamilyDocument(templateLocation);

            // Saving the document is required before it can be closed
            // It is also required so it can be opened
            string newDocPath = Path.Combine(SynchronizationOptions.ExportFolder, exportName + ".rfa");
            // Leftover files from an earlier run with the same name are removed first; File.Delete
            // does nothing when a file is missing.
            File.Delete(newDocPath);
            File.Delete(newDocPath.Replace(".rfa", ".sat"));
            // The document is saved before any edits, so it has a path on disk for the later open
            // calls and for the final Save.
            tempDocument.SaveAs(newDocPath, new SaveAsOptions() { OverwriteExistingFile = true });

            using (Transaction trans = new Transaction(tempDocument))
            {
                trans.Start("Setting units of simplification export document");
                // Set units of temp file to match source file
                tempDocument.SetUnits(document.GetUnits());
                trans.Commit();
            }

            AssocOutputInfo assocInfo = new AssocOutputInfo(2);
            FreeFormElement freeFormElement = null;

            using (Transaction trans = new Transaction(tempDocument, "SolidElementToMass"))
            {
                trans.Start();

                if (solid != null)
                {
                    // A null solid creates no element, so freeFormElement stays null.
                    freeFormElement = FreeFormElement.Create(tempDocument, solid);
                }
                trans.Commit();
            }

            using (Transaction trans = new Transaction(tempDocument, "PositionElement"))
            {
                trans.Start();

                if (originalLocation != null)
                {
                    try
                    {
                        // Turns by the original instance's rotation about the Z axis through the
                        // origin. A failure is logged and positioning continues.
                        freeFormElement.Location.Rotate(Line.CreateUnbound(new XYZ(0, 0, 0), XYZ.BasisZ), originalLocation.Rotation);
                    }
                    catch (Exception ex)
                    {
                        Logger.Log("Exception while rotating.");
                        Logger.LogException(ex);
                    }

                    if (freeFormElement.Location is LocationPoint freeFormElementLocation)
                    {
                        // Moves by the difference between the two points, e.g. original (10,5,0)
                        // and mass at (2,1,0) give a move of (8,4,0); nothing moves when they are
                        // almost equal.
                        if (!originalLocation.Point.IsAlmostEqualTo(freeFormElementLocation.Point))
                        {
                            freeFormElement.Location.Move(originalLocation.Point - freeFormElementLocation.Point);
                        }
                    }
                    else
                    {
                        // Without a point location, the original point is used as a displacement
                        // from where the element stands.
                        freeFormElement.Location.Move(originalLocation.Point);
                    }
                }
                trans.Commit();
            }

            View3D view3d = null;
            using (Transaction trans = new Transaction(tempDocument, "Creating view for SolidElementToMass"))
            {
                trans.Start();

                try
                {
                    // Failures when opening the saved family are logged and do not stop the view
                    // creation.
                    document.Application.OpenBuildingComponentDocument(newDocPath);
                }
                catch (Exception ex)
                {
                    Logger.LogException(ex);
                }

                try
                {
                    document.Application.OpenDocumentFile(newDocPath);
                }
                catch (Exception ex)
                {
                    Logger.LogException(ex);
                }

                IList<Element> viewFamilyTypes = new FilteredElementCollector(tempDocument).OfClass(typeof(ViewFamilyType)).ToElements();
                // The template must contain a view family type named exactly "3D View"; First
                // throws if there is none, and the exception leaves this method.
                var threeDViewFamilyId = viewFamilyTypes.Where(e => e.Name == "3D View").First().Id;
                view3d = View3D.CreateIsometric(tempDocument, threeDViewFamilyId);
                ViewUtils.HideAnnotationsInFamilyDocumentView3D(tempDocument, view3d);
                // A sketch plane is created on the XY plane through the origin in the family
                // document.
                Plane workPlane = Plane.CreateByNormalAndOrigin(new XYZ(0, 0, 1), XYZ.Zero);

                SketchPlane.Create(tempDocument, workPlane);
                trans.Commit();
            }

            // Export the newly created document
            using (Transaction trans = new Transaction(tempDocument, "ExportSimplifiedSolidElementToMass"))
            {
                trans.Start();
                ICollection<ElementId> panelIdsToExport = new List<ElementId> { view3d.Id };
                // The view is the only thing exported, and success is judged by the return value
                // of Export; the SAT is expected at exportName.sat.
                exportSuccess = tempDocument.Export(SynchronizationOptions.ExportFolder, exportName + ".sat", panelIdsToExport, new SATExportOptions());

                if (exportSuccess)
                {
                    var exportFile = Path.Combine(SynchronizationOptions.ExportFolder, exportName + ".sat");
                    exportedfiles.Add(exportFile);

                    // No mappings are added to assocInfo in this overload before the file is
                    // written.
                    assocInfo.WriteSimplifiedRoomToFile(exportFile.Replace(".sat", ".txt"), false);
                }

                trans.Commit();
            }

            // The family document is saved to exportName.rfa and closed, so no open document
            // remains.
            tempDocument.Save();
            tempDocument.Close();

            return exportedfiles;
        }


        /// <summary>
        /// Same flow as the single-solid overload, but all solids go into one family document.
        /// solids, selectionNames and createSelection are indexed together and need at least
        /// solids.Count entries each; originalLocations needs the same when given. Each created
        /// element is registered in AssocHandler and mapped into one association file, which is
        /// written with synchronizeSelections as the flag.
        /// </summary>
        public static List<string> CreateSolidElementMass(Document document, string exportName, List<Solid> solids, List<string> selectionNames,
            bool synchronizeSelections, List<bool> createSelection, List<LocationPoint> originalLocations = null)
        {
            var exportedfiles = new List<string>();
            var selectionElementIds = new List<string>();
            bool exportSuccess;

            // Create a temporary document from the template
            string templateLocation = Paths.GetConceptualMassTemplate(document);
            Document tempDocument = document.Application.NewFamilyDocument(templateLocation);

            // Saving the document is required before it can be closed
            // It is also required so it can be opened
            string newDocPath = Path.Combine(SynchronizationOptions.ExportFolder, exportName + ".rfa");
            File.Delete(newDocPath);
            File.Delete(newDocPath.Replace(".rfa", ".sat"));
            tempDocument.SaveAs(newDocPath, new SaveAsOptions() { OverwriteExistingFile = true });

            using (Transaction trans = new Transaction(tempDocument))
            {
                trans.Start("Setting units of simplification export document");
                // Set units of temp file to match source file
                tempDocument.SetUnits(document.GetUnits());
                trans.Commit();
            }

            AssocOutputInfo assocInfo = new AssocOutputInfo(2);
            // Each solid gets its own creation and positioning transactions, so the elements are
            // added one by one.
            for (int i = 0; i < solids.Count; i++)
            {
                var solid = solids[i];
                LocationPoint originalLocation = null;
                if (originalLocations != null)
                {
                    // A null entry in originalLocations leaves that solid where it was created.
                    originalLocation = originalLocations[i];
                }
                FreeFormElement freeFormElement = null;

                // Read before the element is created, so every index needs a name even if its
                // solid is null.
                var selectionName = selectionNames[i];
                using (Transaction trans = new Transaction(tempDocument, "SolidElementToMass"))
                {
                    trans.Start();

                    if (solid != null)
                    {
                        freeFormElement = FreeFormElement.Create(tempDocument, solid);
                    }
                    trans.Commit();
                }

                using (Transaction trans = new Transaction(tempDocument, "PositionElement"))
                {
                    trans.Start();

                    if (originalLocation != null)
                    {
                        try
                        {
                            freeFormElement.Location.Rotate(Line.CreateUnbound(new XYZ(0, 0, 0), XYZ.BasisZ), originalLocation.Rotation);
                        }
                        catch (Exception ex)
                        {
                            Logger.Log("Exception while rotating.");
                            Logger.LogException(ex);
                        }

                        if (freeFormElement.Location is LocationPoint freeFormElementLocation)
                        {
                            if (!originalLocation.Point.IsAlmostEqualTo(freeFormElementLocation.Point))
                            {
                                freeFormElement.Location.Move(originalLocation.Point - freeFormElementLocation.Point);
                            }
                        }
                        else
                        {
                            freeFormElement.Location.Move(originalLocation.Point);
                        }
                    }
                    trans.Commit();
                }

                // A null solid yields no element, so nothing is registered or selected for that
                // index.
                if (freeFormElement != null)
                {
                    var ffeAssocInfo = new ElementAssocInfo(freeFormElement);
                    // Uses the element's own id paired with the selection name as its type, so the
                    // mapping carries the source element's type name rather than the mass
                    // element's.
                    ffeAssocInfo.ElementType = new Tuple<ElementId, string>(freeFormElement.Id, selectionName);
                    ffeAssocInfo.UpdateOldLabels(AssocHandler.XMLAssocInformation);
                    AssocHandler.ElementAssocInfos.Add(ffeAssocInfo.UniqueId, ffeAssocInfo);
                    
                    ffeAssocInfo.AddAssocMapping(assocInfo);

                    // The flag at the same index decides whether this mass element is selected in
                    // the association file.
                    if(createSelection[i])
                        selectionElementIds.Add(ffeAssocInfo.UniqueId);
                }
            }

            View3D view3d = null;
            using (Transaction trans = new Transaction(tempDocument, "Creating view for SolidElementToMass"))
            {
                trans.Start();

                try
                {
                    // Failures when opening the saved family are logged and do not stop the view
                    // creation.
                    document.Application.OpenBuildingComponentDocument(newDocPath);
                }
                catch (Exception ex)
                {
                    Logger.LogException(ex);
                }

                try
                {
                    document.Application.OpenDocumentFile(newDocPath);
                }
                catch (Exception ex)
                {
                    Logger.LogException(ex);
                }

                IList<Element> viewFamilyTypes = new FilteredElementCollector(tempDocument).OfClass(typeof(ViewFamilyType)).ToElements();
                // The template must contain a view family type named exactly "3D View"; First
                // throws otherwise.
                var threeDViewFamilyId = viewFamilyTypes.Where(e => e.Name == "3D View").First().Id;
                view3d = View3D.CreateIsometric(tempDocument, threeDViewFamilyId);
                ViewUtils.HideAnnotationsInFamilyDocumentView3D(tempDocument, view3d);
                Plane workPlane = Plane.CreateByNormalAndOrigin(new XYZ(0, 0, 1), XYZ.Zero);

                SketchPlane.Create(tempDocument, workPlane);
                trans.Commit();
            }

            // Export the newly created document
            using (Transaction trans = new Transaction(tempDocument, "ExportSimplifiedSolidElementToMass"))
            {
                trans.Start();

                ICollection<ElementId> panelIdsToExport = new List<ElementId> { view3d.Id };
                // All mass elements are exported together through the one isometric view.
                exportSuccess = tempDocument.Export(SynchronizationOptions.ExportFolder, exportName + ".sat", panelIdsToExport, new SATExportOptions());

                if (exportSuccess)
                {
                    var exportFile = Path.Combine(SynchronizationOptions.ExportFolder, exportName + ".sat");
                    exportedfiles.Add(exportFile);

                    // The .txt maps every created element and selects only the flagged ones when
                    // synchronizeSelections is set.
                    assocInfo.WriteElementsToFile(exportFile.Replace(".sat", ".txt"), synchronizeSelections, selectionElementIds);
                }

                trans.Commit();
            }

            // The family document is saved to exportName.rfa and closed after the export, whether
            // or not the export succeeded.
            tempDocument.Save();
            tempDocument.Close();

            return exportedfiles;
        }
    }
}
