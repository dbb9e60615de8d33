/*
 * Exports a drawing's objects to files in a temp folder, in one of two modes chosen by
 * objectTypeCurve. Geometry mode writes a .sat and a .txt for each solid, region, body or surface,
 * including those nested in block references with their combined transform. Solids and surfaces
 * first get distinct colours on their faces and edges, which the .txt lists along with material
 * selections, and a timed UNDO rolls the paint back. Selection mode paints nothing: it gathers
 * material names per entity into one .txt, caches persistent sub-entity ids per drawing, and saves
 * a copy of the drawing. GetGeometry must run first, as it sets state the rest uses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.ApplicationServices;
using System.IO;
using Autodesk.AutoCAD.EditorInput;
using System.Globalization;
using Autodesk.AutoCAD.Colors;

using Autodesk.AutoCAD.Runtime;

using DbHandle = Autodesk.AutoCAD.DatabaseServices.Handle;
using Surface = Autodesk.AutoCAD.DatabaseServices.Surface;
using System.Threading;


namespace Rennetor.LiveLink.AutoCAD.Dwg
{
  /// <summary>
  /// Each instance serves one Database. GetGeometry and ExportGeometry reset the per-call state.
  /// _FileCounter keeps growing across calls, and the association cache is static, so all instances
  /// share it.
  /// </summary>
  public class GeometryExtractor : IGeometryExtractor
    {
        /// <summary>
        /// Static, so a later export from any instance replaces the reference. Holding the one-shot
        /// timer in a field keeps it reachable until its callback has run.
        /// </summary>
        private static System.Threading.Timer _Timer;

        private string  _LastTime;
        /// <summary>
        /// Directory part of the association file path, including its trailing backslash.
        /// CreateFileName builds every output path under it, so GetGeometry must set it before any
        /// file name is made.
        /// </summary>
        private string _RennetorTempFolder;
        /// <summary>
        /// Suffix that keeps output names apart. It grows by one after each top-level object and
        /// after each object inside a block definition. The class never resets it, so repeated
        /// calls on one instance keep producing new names.
        /// </summary>
        private int _FileCounter;
        /// <summary>
        /// Written as the LengthUnit line of each geometry-mode .txt. When it equals "undefined",
        /// that line is left out.
        /// </summary>
        private string _LinearUnit;

        /// <summary>
        /// Paths produced by the current ExportGeometry call. ExportGeometry replaces it with a new
        /// list, and ExportBody and both ExportTxtFile overloads append to it.
        /// </summary>
        List<string> _GeometryFiles;

        /// <summary>
        /// Only its Logging flag is read here, to decide whether produced files are also copied
        /// into the logging folder.
        /// </summary>
        private Constants _Constant = new Constants();
        /// <summary>
        /// Association cache shared by all instances. The outer key is the drawing file name, then
        /// the entity handle value, then a map from each filer holding a serialized persistent
        /// sub-entity id to the transient index pointer it last resolved to. GetGeometry adds the
        /// drawing's entry, and ProcessAssociativity fills and refreshes the inner maps across
        /// repeated exports.
        /// </summary>
        private static Dictionary<String, Dictionary<long, Dictionary<Filer, IntPtr>>> faceEdgeVertexDwgFilerList = new Dictionary<string, Dictionary<long, Dictionary<Filer, IntPtr>>>();

        /// <summary>
        /// Milliseconds between the end of a geometry-mode export and the queued UNDO.
        /// </summary>
        private readonly int UNDO_DELAY = 300;

        private Database _Database;

        /// <summary>
        /// Set to a message key when the select-all finds nothing. Nothing in this class clears it,
        /// so it can still hold that key after a later successful call.
        /// </summary>
        public string LastError { get; private set; }

        /// <summary>
        /// Fixed offset added to the packed RGB value when solid face and edge colours are written
        /// as true-colour numbers.
        /// </summary>
        readonly int _TrueColourBase = -1040187392;

        /// <summary>
        /// Maps a material name plus a suffix naming the selection kind to the decimal entity ids
        /// that carry it; an id is never added twice under one key. GetGeometry creates it anew per
        /// call, and ExportGeometry writes it out at the end in selection mode.
        /// </summary>
        Dictionary<string, List<int>> _AddedMaterialSelections;

        /// <summary>
        /// Only stores the drawing and the unit string. No folder, cache entry or file is made
        /// until GetGeometry runs.
        /// </summary>
        public GeometryExtractor(Database database, string linearunit)
        {
            _Database = database;
            _LinearUnit = linearunit;
        }

        /// <summary>
        /// Entry point. It derives the output folder from assocfilename, makes sure the drawing has
        /// a cache entry, and fixes the selection-mode .dwg and .txt paths, then runs
        /// ExportGeometry. The object-type and association flags pass through unchanged; here only
        /// objectTypeCurve changes what happens.
        /// </summary>
        public IEnumerable<String> GetGeometry(string assocfilename, bool assocFaces, bool assocEdges, bool assocVertices, bool objectTypeSolid, bool objectTypeSurface, bool objectTypeCurve, bool objectTypePoint)
        {
            IEnumerable<String > geometryfiles = new List<String>();
            try
            {
                string timeStamp = GetTimeStamp();
                _LastTime = timeStamp;
                // Example: D:\a\b.txt gives D:\a\ as the folder for all outputs of this call.
                _RennetorTempFolder = GetRennetorTempFolder(assocfilename);

                string saveToDwgFilePath = string.Empty;
                string txtFilePath = string.Empty;

                // The outer cache key is the drawing's file name, so two instances over the same
                // file share one entry. ProcessAssociativity indexes this entry directly, which is
                // why it is created here before any export.
                if (!faceEdgeVertexDwgFilerList.ContainsKey(_Database.Filename))
                {
                    var dict = new Dictionary<long, Dictionary<Filer, IntPtr>>();
                    faceEdgeVertexDwgFilerList.Add(_Database.Filename, dict);
                }

                // Both paths use the counter's value before any object is exported, so they share
                // one base name, e.g. plan.dwg_0.dwg and plan.dwg_0.txt on an instance's first
                // call. The temp folder itself is passed as the folder argument.
                saveToDwgFilePath = CreateFileName(_Database.Filename, _RennetorTempFolder, false, true);
                txtFilePath = CreateFileName(_Database.Filename, _RennetorTempFolder, false, false);

                // A fresh dictionary per call, so selections from an earlier export are not
                // written again. AddMaterialsForObjects needs it to exist before any object is
                // processed.
                _AddedMaterialSelections = new Dictionary<string, List<int>>();
                bool containsGeometry = false;
                // In geometry mode txtFilePath is not used for output, because ExportBody replaces
                // it with a per-object .txt path.
                geometryfiles = ExportGeometry(txtFilePath, out containsGeometry, assocFaces, assocEdges, assocVertices, objectTypeSolid, objectTypeSurface, objectTypeCurve, objectTypePoint);
                // In selection mode a copy of the drawing is saved into the temp folder, next to
                // the selection txt file; the drawing keeps its own file name. Both paths are
                // returned only when the drawing had objects.
                if (objectTypeCurve)
                {
                    // containsGeometry is false only when the select-all returned nothing. In that
                    // case no copy is saved and the returned list stays empty.
                    if (containsGeometry)
                    {
                        ((List<string>)geometryfiles).Add(saveToDwgFilePath);
                        ((List<string>)geometryfiles).Add(txtFilePath);

                        // Wblock with no arguments copies the whole database into a new one.
                        // SaveAs writes that copy in the current DWG format, so the saved file is
                        // independent of the open drawing.
                        using (Database copy = _Database.Wblock())
                            copy.SaveAs(saveToDwgFilePath, DwgVersion.Current);
                    }
                }

            }
            catch (Autodesk.AutoCAD.Runtime.Exception ex)
            {
            }
            // AutoCAD runtime exceptions are caught above, so the caller receives the list as it
            // stood instead of an exception. If ExportGeometry itself threw, that is the initial
            // empty list.
            return geometryfiles;
        }

        /// <summary>
        /// Keeps everything up to and including the last backslash. With no backslash, LastIndexOf
        /// gives -1, so the result is an empty string and output paths become relative to the
        /// working directory.
        /// </summary>
        private string GetRennetorTempFolder(string assocFileName)
        {
            return assocFileName.Substring(0, assocFileName.LastIndexOf("\\") + 1);
        }

        /// <summary>
        /// Local time to the second, formatted in the invariant culture. Two exports within the
        /// same second get the same folder name, and their files then differ only by the counter.
        /// </summary>
        private string GetTimeStamp()
        {
            return DateTime.Now.ToString("yyyyMMdd-HHmmss", System.Globalization.CultureInfo.InvariantCulture);
        }


        /// <summary>
        /// Selects every object of the active editor's document, gathers block materials, exports
        /// each object through ExportBody, then in selection mode appends the gathered selections
        /// to the shared .txt. It returns _GeometryFiles; in selection mode ExportBody writes no
        /// per-object files, so that list comes back empty.
        /// </summary>
        public IEnumerable<String> ExportGeometry(string txtFile, out bool containsGeometry, bool assocFaces, bool assocEdges, bool assocVertices, bool objectTypeSolid, bool objectTypeSurface, bool objectTypeCurve, bool objectTypePoint)
        {
            _GeometryFiles = new List<String>();
            // The selection comes from the active document's editor, while objects are opened
            // through _Database. Both must be the same drawing for the selected ids to resolve.
            Autodesk.AutoCAD.EditorInput.Editor ed = Active.Editor;
            PromptSelectionResult objects = ed.SelectAll();

            // A select-all with no selectable objects returns a non-OK status. The out flag and
            // the empty list tell GetGeometry to skip the drawing copy.
            if (objects.Status != PromptStatus.OK)
            {
                LastError = "The_AutoCAD_document_contains_no_geometry";
                containsGeometry = false;
                return _GeometryFiles;
            }
            containsGeometry = true;
            List<ObjectId> objectids = new List<ObjectId>();

            string timeStamp = GetTimeStamp();
            // One folder name per call, shared by every object's .sat and .txt and by the log
            // backup folder.
            string folder = "LLACAD_" + timeStamp;

            StreamWriter streamWriter = null;
            // Only selection mode writes the shared .txt. In geometry mode streamWriter stays
            // null, and each object gets its own file from ExportTxtFile.
            if (objectTypeCurve)
            {
                streamWriter = new StreamWriter(txtFile);
                streamWriter.WriteLine("Version: 2");
            }

                objectids = objects.Value.GetObjectIds().ToList();
                // Block definition name mapped to the material set on a top-level reference of it.
                // A later reference of the same block overwrites the value from an earlier one.
                Dictionary<string, string> blockMaterialName = new Dictionary<string, string>();
                // Export each body
                _Database.UsingModelSpaceWrite(delegate(Transaction transaction, BlockTableRecord modelspace)
                {
                    objectids = objects.Value.GetObjectIds().ToList();
                    // This first pass covers every top-level object before anything is exported,
                    // so the block material map is complete when nested contents look their block
                    // name up.
                    foreach (ObjectId objectId in objectids)
                    {
                        string blockNameObject = string.Empty;
                        string materialNameObject = string.Empty;

                        // block material
                        GetBlockMaterialNames(_Database, objectId, out blockNameObject, out materialNameObject);
                        // ByBlock and ByLayer are left out, so the material code later falls back
                        // to layer materials for such blocks instead of taking the placeholder
                        // name.
                        if (blockNameObject != string.Empty && materialNameObject != "ByBlock" && materialNameObject != "ByLayer")
                        {
                            blockMaterialName[blockNameObject] = materialNameObject;
                        }
                    }
                    // create the txt-file & sat-file
                    objectids.ForEach(x => {
                        // Top-level call: level 0, identity transform, empty handle prefix and no
                        // enclosing block layer. Nested block content is reached by recursion
                        // inside ExportBody.
                        ExportBody(_Database, x, 0,
                                            Matrix3d.Identity, string.Empty, folder, blockMaterialName, string.Empty, txtFile, streamWriter, assocFaces, assocEdges, assocVertices, objectTypeSolid, objectTypeSurface, objectTypeCurve, objectTypePoint);
                        // Raised after each top-level object so the next one gets a new file name.
                        // ExportBody also raises it for each nested object.
                        _FileCounter++;
                    });
                });

                // Copies every produced file into a folder of the same timestamped name under the
                // logging path, overwriting files with the same name.
                if (_Constant.Logging == true)
                {
                    LogPathResolver lpr = new LogPathResolver();
                    string loggingParentPath = lpr.GetLoggingPath();
                    DirectoryInfo backupfolder = Directory.CreateDirectory(Path.Combine(loggingParentPath, folder));
                    _GeometryFiles.ToList().ForEach(x =>
                    {
                        string backupFileName = Path.GetFileName(x);
                        File.Copy(x, Path.Combine(backupfolder.FullName, backupFileName), true);
                    });
                }

            // Each key becomes one selection block. Example: material Steel on a solid with handle
            // 2A gives key "Steel ACAD". That key produces the lines SelectionId: Steel ACAD,
            // SelectionName: Steel, SelectionLevel: 3 and BodySel: BodyName$42.
            if (objectTypeCurve && _AddedMaterialSelections.Keys.Count != 0)
            {
                foreach (string bodyMaterialName in _AddedMaterialSelections.Keys)
                {
                    streamWriter.WriteLine("SelectionId: " + bodyMaterialName);
                    // Surface keys are tested first because their suffix also contains " ACAD".
                    // The else branch strips only that part, which would leave " surface" in the
                    // name.
                    if (bodyMaterialName.Contains(" ACAD surface"))
                    {
                        string bodyMaterialName2 = bodyMaterialName.Replace(" ACAD surface", "");
                        streamWriter.WriteLine("SelectionName: " + bodyMaterialName2 + ".surface");
                        streamWriter.WriteLine("SelectionLevel: 2");
                    }
                    else
                    {
                        string bodyMaterialName2 = bodyMaterialName.Replace(" ACAD", "");
                        streamWriter.WriteLine("SelectionName: " + bodyMaterialName2);
                        streamWriter.WriteLine("SelectionLevel: 3");

                    }

                    // Ids appear in the order they were first recorded, written in decimal.
                    foreach (int entityId in _AddedMaterialSelections[bodyMaterialName])
                    {
                        streamWriter.WriteLine("BodySel: BodyName$" + entityId);
                    }
                }

            }
            // In geometry mode the writer was never opened, hence the null check.
            if (streamWriter != null)
            {
                streamWriter.Close();
            }

            // Only the geometry export colours sub-entities, so it queues an UNDO of one step to
            // roll back those colour changes in the drawing. The timer delay lets the command run
            // after this call has returned; the exported document is handed to the timer.
            if (!objectTypeCurve)
            {
                // A period of -1 makes the timer fire once. Active.ActiveDocument is captured now,
                // so the UNDO goes to the document that was active at export time.
                _Timer = new System.Threading.Timer(ComputeBoundOperation, Active.ActiveDocument, UNDO_DELAY, -1);
            }
            return _GeometryFiles;
        }

        /// <summary>
        /// Timer callback, run on a thread-pool thread. The state must be the Document passed by
        /// ExportGeometry.
        /// </summary>
        static void ComputeBoundOperation(object state)
        {
            Document doc = (Document)state;

            // Sends the UNDO command to the exported document on AutoCAD's main thread and does
            // not wait for it to finish.
            Active.SyncContext.Send(o => doc.SendStringToExecute("UNDO\n1\n", false, false, false), null);
        }

        /// <summary>
        /// Exports one object, recursing into block references. handle accumulates the handles of
        /// enclosing references, each followed by an underscore, so solid 2A inside reference 1F
        /// gets instance id "1F_2A". transform is the product of the enclosing block transforms,
        /// and blockLayerName is the layer of the innermost enclosing reference, empty at top
        /// level. The .sat is written after the transaction delegate.
        /// </summary>
        public void ExportBody(Database database, ObjectId objectid, int blockReferenceLevel, Matrix3d transform, string handle, string folder, Dictionary<string, string> blockMaterialName, string blockLayerName, string txtFile, StreamWriter streamWriter, bool assocFaces, bool assocEdges, bool assocVertices, bool objectTypeSolid, bool objectTypeSurface, bool objectTypeCurve, bool objectTypePoint)
        {
            string fileName = string.Empty;
            // In geometry mode each object gets its own .sat and .txt with the same counter value,
            // e.g. plan.dwg_5.sat and plan.dwg_5.txt under the per-call folder. In selection mode
            // fileName stays empty and no .sat is written.
            if (objectTypeCurve == false)
            {
                txtFile = string.Empty;
                fileName = CreateFileName(database.Filename, folder, true, false);
                txtFile = CreateFileName(database.Filename, folder, false, false);
            }

            // These flags carry the outcome out of the transaction delegate, whose return
            // statements only leave the delegate. If any of them is set, no .sat is written.
            bool returnFromBlockReferenceOrOther = false;
            bool isLockedLayer = false; // alle Körper auf locked Layern NICHT exportieren --> Continue/Return statt Break
            bool isLayerOff = false; // alle Körper auf invisible Layern NICHT exportieren --> Continue/Return statt Break
            DBObject dbObject = null;
            
            database.UsingModelSpaceWrite(delegate(Transaction transaction, BlockTableRecord modelspace)
            {
                try
                {
                    // Opened for read here. ColourEdges and ProcessAssociativity upgrade the
                    // object to write themselves when they need to.
                    dbObject = transaction.GetObject(objectid, OpenMode.ForRead);

                    Solid3d solid = null;
                    Surface surface = null;
                    Dictionary<string, List<SubentityId>> materialSubentityDictionary = new Dictionary<string, List<SubentityId>>();
                    string bodyMaterialName = "";
                    
                    if (dbObject is Solid3d)
                    {
                        // Skip rules for solids. A locked layer of its own skips the solid.
                        // Visibility is judged by the solid's own layer at top level but by the
                        // enclosing reference's layer when nested, so a nested solid on a layer
                        // that is off still exports while its reference's layer is on.
                        solid = dbObject as Solid3d;

                        // check if the layer is locked
                        if (IsLockedLayer(database, solid.Layer) == true)
                        {
                            isLockedLayer = true;
                            return;
                        }

                        // check if the inserted block is off or hidden -- bei verschachtelten Detailansichten: störend, Layer kann für geschachtelte Blöcke ausgeschalten sein, aber gleichzeitig ist die Block-Referenz, die ihn beinhaltet auch noch enthalten und daher erlaubt - solange blocklayer != string.Empty
                        if (((IsLayerOffOrIsLayerHidden(database, solid.Layer) == true) && (blockLayerName == string.Empty)) || ((blockLayerName != string.Empty) && (IsLayerOffOrIsLayerHidden(database, blockLayerName) == true)))
                        {
                            isLayerOff = true;
                            return;
                        }

                        // Paints faces and edges in geometry mode, or fills the association cache
                        // in selection mode. It returns face ids grouped by resolved material,
                        // plus the body material through the out parameter.
                        materialSubentityDictionary = ColourEdges(database, solid, out bodyMaterialName, blockMaterialName, blockLayerName, objectTypeSolid, objectTypeSurface, objectTypeCurve, objectTypePoint, assocFaces, assocEdges, assocVertices);

                        if (objectTypeCurve)
                        {
                            // Selection mode only records the body material under the entity's own
                            // handle, as selection type 3.
                            AddMaterialsForObjects(handle + dbObject.Handle, bodyMaterialName, 3);
                        }
                        else
                        {
                            // The handle prefix plus this object's handle becomes the InstanceID
                            // line of its .txt.
                            ExportTxtFile(handle + dbObject.Handle, txtFile, solid, transform, materialSubentityDictionary, bodyMaterialName);
                        }
                    }
                    else
                    {
                        if (dbObject is Region || dbObject is Body)
                        {
                            // Regions and bodies get no layer checks and no painting. solid is
                            // still null here and bodyMaterialName is empty, so the .txt gets only
                            // its header lines, and in selection mode nothing is recorded.
                            if (objectTypeCurve)
                            {
                                AddMaterialsForObjects(handle + dbObject.Handle, bodyMaterialName, 3);
                            }
                            else
                            {
                                ExportTxtFile(handle + dbObject.Handle, txtFile, solid, transform, materialSubentityDictionary, bodyMaterialName);
                            }
                        }
                        else
                        {
                            if (dbObject is Surface)
                            {
                                // Same skip rules as for solids: a locked own layer, then
                                // visibility by own layer at top level or by the enclosing
                                // reference's layer when nested.
                                surface = dbObject as Surface;

                                // check if the layer is locked
                                if (IsLockedLayer(database, surface.Layer) == true)
                                {
                                    isLockedLayer = true;
                                    return;
                                }
                                // check if the inserted block is off or hidden -- bei verschachtelten Detailansichten: störend, Layer kann für geschachtelte Blöcke ausgeschalten sein, aber gleichzeitig ist die Block-Referenz, die ihn beinhaltet auch noch enthalten und daher erlaubt - solange blocklayer != string.Empty
                                if (((IsLayerOffOrIsLayerHidden(database, surface.Layer) == true) && (blockLayerName == string.Empty)) || ((blockLayerName != string.Empty) && (IsLayerOffOrIsLayerHidden(database, blockLayerName) == true)))
                                {
                                    isLayerOff = true;
                                    return;
                                }

                                // The surface overload returns no per-face material map, only the
                                // body material.
                                ColourEdges(database, surface, out bodyMaterialName, blockMaterialName, blockLayerName, objectTypeSolid, objectTypeSurface, objectTypeCurve, objectTypePoint, assocFaces, assocEdges, assocVertices);

                                if (objectTypeCurve)
                                {
                                    // Recorded as selection type 2, so its key gets the surface
                                    // suffix and is later written at level 2.
                                    AddMaterialsForObjects(handle + dbObject.Handle, bodyMaterialName, 2);
                                }
                                else
                                {
                                    ExportTxtFile(handle + dbObject.Handle, txtFile, surface, transform, bodyMaterialName);
                                }
                            }
                            else
                            {
                                if (dbObject is BlockReference)
                                {
                                    Handle dbobHandle = dbObject.Handle;
                                    BlockReference blockRef = dbObject as BlockReference;
                                    ObjectId btrId = blockRef.BlockTableRecord;
                                    // PreMultiplyBy returns the argument times this matrix. Points
                                    // of the definition are therefore mapped by this reference
                                    // first, then by the enclosing ones, and a nested object
                                    // carries the full chain.
                                    Matrix3d bmat = blockRef.BlockTransform.PreMultiplyBy(transform);
                                    BlockTableRecord btr = transaction.GetObject(btrId, OpenMode.ForRead) as BlockTableRecord;
                                    btr.GetBlockReferenceIds(false, false);
                                    // Nested objects judge visibility by this reference's layer. A
                                    // deeper reference replaces it with its own layer for its own
                                    // content.
                                    blockLayerName = blockRef.Layer;
                                    // Iterating the definition visits each entity it owns. Each
                                    // recursion adds this reference's handle and an underscore to
                                    // the prefix and raises the counter, so every nested object
                                    // gets its own file name.
                                    foreach (ObjectId id in btr)
                                    {
                                        ExportBody(database, id, blockReferenceLevel + 1, bmat, string.Format("{0}{1}_", handle, dbobHandle), folder, blockMaterialName, blockLayerName, txtFile, streamWriter, assocFaces, assocEdges, assocVertices, objectTypeSolid, objectTypeSurface, objectTypeCurve, objectTypePoint);
                                        _FileCounter++;
                                    }
                                    blockLayerName = string.Empty; // if is the last return of BlockReference, reset blocklayer
                                    // A block reference produces no file of its own. The flag
                                    // stops the .sat step for it after the delegate.
                                    returnFromBlockReferenceOrOther = true;
                                    return;
                                }
                                else
                                {
                                    // Curve, Polyline, Spline, Circle, Arc, Helix
                                    if (dbObject is Curve || dbObject is Polyline || dbObject is Spline || dbObject is Circle || dbObject is Arc || dbObject is Helix || dbObject is Line)
                                    {
                                        if (!objectTypeCurve) //es wird nur dann associativity gewählt, wenn RENNETOR Entitätsselektion aktiviert ist -> dann passt der ganze Prozess
                                        {
                                            return;
                                        }

                                        Entity entityObject = dbObject as Entity;
                                        if (entityObject == null)
                                        {
                                            return;
                                        }
                                        // check if the layer is locked
                                        if (IsLockedLayer(database, entityObject.Layer) == true)
                                        {
                                            isLockedLayer = true;
                                            return;
                                        }
                                        // check if the inserted block is off or hidden -- wenn layer an oder aus ist ist erlaubt für andere Curve-Types - bei verschachtelten Detailansichten: störend, Layer kann für geschachtelte Blöcke ausgeschalten sein, aber gleichzeitig ist die Block-Referenz, die ihn beinhaltet auch noch enthalten und daher erlaubt - solange blocklayer != string.Empty
                                        if (((IsLayerOffOrIsLayerHidden(database, entityObject.Layer) == true) && (blockLayerName == string.Empty)) || ((blockLayerName != string.Empty) && (IsLayerOffOrIsLayerHidden(database, blockLayerName) == true)))
                                        {
                                            isLayerOff = true;
                                            return;
                                        }
                                        // Curves are never painted or written out. In selection
                                        // mode their sub-entities only go into the association
                                        // cache.
                                        if (objectTypeCurve)
                                        {
                                            ProcessAssociativity(database, entityObject, assocFaces, assocEdges, assocVertices);
                                        }
                                    }
                                    else
                                    {
                                        // Any type not matched above is skipped without output.
                                        returnFromBlockReferenceOrOther = true;
                                        return;
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Autodesk.AutoCAD.Runtime.Exception ex)
                {
                    // A runtime failure on this object skips it, and the remaining objects of the
                    // drawing still export.
                    returnFromBlockReferenceOrOther = true;
                }
            });

            if (returnFromBlockReferenceOrOther || isLockedLayer || isLayerOff)
            {
                return;
            }
            // Selection mode writes nothing per object; ExportGeometry completes the shared .txt.
            if (objectTypeCurve)
            {
                return;
            }
            // The object goes to the .sat untransformed, as stored in its definition; its
            // placement travels separately in the .txt Transform line. The colours painted earlier
            // are on the object when AcisOut runs.
            if (dbObject is Solid3d || dbObject is Region || dbObject is Surface || dbObject is Body)
            {
                DBObjectCollection dbObjectCollection = new DBObjectCollection();
                dbObjectCollection.Add(dbObject);
                Body.AcisOut(fileName, dbObjectCollection);
                
                _GeometryFiles.Add(fileName);
            }
        }

        /// <summary>
        /// Records an entity id under its material key. The id is the last handle segment parsed as
        /// hex, so prefix "1F_2A" gives 2A, which is 42. An empty material or an unparsable handle
        /// records nothing.
        /// </summary>
        private void AddMaterialsForObjects(string handle, string bodyMaterialName, int selectionType)
        {
            if (bodyMaterialName == "")
            {
                return;
            }

            int entityId = -1;
            string[] handles;
            if (handle.Contains("_"))
            {
                handles = handle.Split('_');
                handle = handles[handles.Length - 1];
            }
            try
            {
                // Handles longer than eight hex digits overflow int and throw, so such entities
                // are left out. Exactly eight digits parse as a two's-complement value, and a
                // result of -1 is treated as invalid by the checks below.
                entityId = int.Parse(handle, System.Globalization.NumberStyles.HexNumber);
            }
            catch (System.Exception ex)
            {
                return;
            }

            String bodyMaterialNameExtension = String.Empty;
            // Type 1 adds " ACAD curve", type 2 adds " ACAD surface" and type 3 adds " ACAD".
            // ExportGeometry strips these suffixes again when it writes selection names.
            if (selectionType == 1)
            {
                bodyMaterialNameExtension = bodyMaterialName + " ACAD curve";
            }
            else if (selectionType == 2)
            {
                bodyMaterialNameExtension = bodyMaterialName + " ACAD surface";
            }
            else if (selectionType == 3)
            {
                bodyMaterialNameExtension = bodyMaterialName + " ACAD";
            }
            // Testing entityId first short-circuits the else branch, so the indexer is not reached
            // when the id is invalid and the key is missing.
            if ((entityId !=-1) && (!_AddedMaterialSelections.ContainsKey(bodyMaterialNameExtension)))
            {
                _AddedMaterialSelections.Add(bodyMaterialNameExtension, new List<int> { entityId });
            }
            else if ((entityId != -1) && (!_AddedMaterialSelections[bodyMaterialNameExtension].Contains(entityId)))
            {
                _AddedMaterialSelections[bodyMaterialNameExtension].Add(entityId);
            }
        }

        /// <summary>
        /// Resolves an entity's material name. The block map wins when it holds the entity's owning
        /// block name with a value other than ByBlock. Otherwise the entity's own material is used,
        /// with ByLayer or ByBlock replaced by the material of the entity's layer at top level, or
        /// of the enclosing reference's layer when nested. A runtime exception is swallowed and the
        /// name reached so far is returned.
        /// </summary>
        private void GetMaterialFromEntity(Database database, Entity entity, out string bodyMaterialName, Dictionary<string, string> blockMaterialName, string blockLayerName)
        {
            bodyMaterialName = string.Empty;
            string matName = string.Empty;
            database.UsingModelSpaceWrite(delegate(Transaction transaction, BlockTableRecord modelspace)
            {
                if (!entity.IsWriteEnabled)
                {
                    entity.UpgradeOpen();
                }

                // Parts: component material
                try
                {
                    // nested blocks, the blocks get priority - wenn im Block Material 'ByBlock' eingestellt ist, soll Material aus Layer genommen werden
                    if (blockMaterialName.ContainsKey(entity.BlockName) && blockMaterialName[entity.BlockName] != "ByBlock")
                    {
                        BlockTableRecord blocktableRecord = transaction.GetObject(entity.BlockId, OpenMode.ForRead) as BlockTableRecord;
                        matName = blockMaterialName[entity.BlockName];
                    }
                    else
                    {
                        matName = entity.Material;

                        // Example: an entity at top level with material ByLayer returns its own
                        // layer's material. The same entity inside a reference on layer L returns
                        // L's material instead.
                        if (((blockLayerName == string.Empty) && (matName == "ByLayer")) || ((blockLayerName == string.Empty) && (matName == "ByBlock")))
                        {
                            matName = GetMaterialNameFromLayer(database, entity.Layer);
                        }
                        else if ((matName == "ByLayer") || (matName == "ByBlock"))
                        {
                            matName = GetMaterialNameFromLayer(database, blockLayerName);
                        }
                    }
                }
                catch (Autodesk.AutoCAD.Runtime.Exception ex)
                {
                    //If Material is not set, an error occurs.
                }
             });

            bodyMaterialName = matName;
        }
        
        /// <summary>
        /// Looks the layer up by name in its own transaction and returns true only for a record
        /// flagged locked.
        /// </summary>
        private bool IsLockedLayer(Database database, string layer)
            
        {
            bool isLockedLayer = false;
            database.UsingTransaction(delegate (Transaction transaction)
            {
                LayerTable layerTable = transaction.GetObject(database.LayerTableId, OpenMode.ForRead) as LayerTable;
                LayerTableRecord layerTableRecord = transaction.GetObject(layerTable[layer], OpenMode.ForRead) as LayerTableRecord;
                if (layerTableRecord != null)
                {
                    if (layerTableRecord.IsLocked)
                    {
                        isLockedLayer = true;
                    }
                }
            });
            return isLockedLayer;
        }

        /// <summary>
        /// Off and hidden both count as invisible, and either one makes ExportBody skip the object.
        /// </summary>
        private bool IsLayerOffOrIsLayerHidden(Database database, string layer)
        {
            bool isLayerOff = false;
            database.UsingTransaction(delegate (Transaction transaction)
            {
                LayerTable layerTable = transaction.GetObject(database.LayerTableId, OpenMode.ForRead) as LayerTable;
                LayerTableRecord layerTableRecord = transaction.GetObject(layerTable[layer], OpenMode.ForRead) as LayerTableRecord;
                if (layerTableRecord != null)
                {
                    if (layerTableRecord.IsOff || layerTableRecord.IsHidden)
                    {
                        isLayerOff = true;
                    }
                }
            });
            return isLayerOff;
        }

        /// <summary>
        /// Returns the name of the material assigned to the named layer. Used wherever an entity or
        /// face material reads ByLayer or ByBlock.
        /// </summary>
        private string GetMaterialNameFromLayer(Database database, string layer)
        {
            string layerMaterialName = string.Empty;
            database.UsingTransaction(delegate (Transaction transaction)
            {
                LayerTable layerTable = transaction.GetObject(database.LayerTableId, OpenMode.ForRead) as LayerTable;
                LayerTableRecord layerTableRecord = transaction.GetObject(layerTable[layer], OpenMode.ForRead) as LayerTableRecord;
                Material layerMaterial = (Material)transaction.GetObject(layerTableRecord.MaterialId, OpenMode.ForRead);
                layerMaterialName = layerMaterial.Name;
            });
            return layerMaterialName;
        }

        /// <summary>
        /// For a block reference, returns its definition's name and the material set on the
        /// reference itself. For any other object both outputs are empty strings, which
        /// ExportGeometry ignores.
        /// </summary>
        private void GetBlockMaterialNames(Database database, ObjectId objectId, out string blockName, out string materialName)
        {
            // get block materials
            string _blockName = string.Empty;
            string _materialName = string.Empty;
            database.UsingModelSpaceWrite(delegate (Transaction transaction, BlockTableRecord modelspace) {
                DBObject dbObject = transaction.GetObject(objectId, OpenMode.ForRead);

	            if (dbObject is BlockReference) 
	            {
		            BlockReference blockRef = dbObject as BlockReference;
		            ObjectId btrId = blockRef.BlockTableRecord;
		            BlockTableRecord btr = transaction.GetObject(btrId, OpenMode.ForRead) as BlockTableRecord;
		            _blockName = btr.Name;
		            _materialName = blockRef.Material; // Material
	            } 

            });
            blockName = _blockName;
            materialName = _materialName;
        }
        
        // ---------- Associativity ----------        
        private void ProcessAssociativity(Database database, Entity entityObject, bool assocFaces, bool assocEdges, bool assocVertices)
        {
            // get Associativity-PE of AutoCAD
            database.UsingModelSpaceWrite(delegate (Transaction transaction, BlockTableRecord modelspace)
            {
                // Builds or refreshes this entity's entry in the association cache. An entity
                // without the persistent sub-entity protocol extension is skipped. Otherwise all
                // faces, edges and vertices are listed, but only the kinds chosen by the flags are
                // stored.
                IntPtr protocolClassPtr = entityObject.QueryX(RXObject.GetClass(typeof(AssocPersSubentityIdPE)));
                if (protocolClassPtr == IntPtr.Zero)
                {
                    return;
                }
                if (!entityObject.IsWriteEnabled)
                {
                    entityObject.UpgradeOpen();
                }
                AssocPersSubentityIdPE subEntityIdProtocolExtension = RXObject.Create(protocolClassPtr, false) as AssocPersSubentityIdPE;
                SubentityId[] allSubEntityFaceIds = subEntityIdProtocolExtension.GetAllSubentities(entityObject, SubentityType.Face);
                SubentityId[] allSubEntityEdgeIds = subEntityIdProtocolExtension.GetAllSubentities(entityObject, SubentityType.Edge);
                SubentityId[] allSubEntityVertexIds = subEntityIdProtocolExtension.GetAllSubentities(entityObject, SubentityType.Vertex);
                bool hasDwgFilers = false;
                // hasDwgFilers is true only when this drawing's entry holds this handle with at
                // least one stored filer. Every other case takes the first-visit branch.
                if (faceEdgeVertexDwgFilerList[_Database.Filename].Keys.Count != 0)
                {
                    if (faceEdgeVertexDwgFilerList[_Database.Filename].ContainsKey(entityObject.Handle.Value))
                    {
                        if (faceEdgeVertexDwgFilerList[_Database.Filename][entityObject.Handle.Value].Keys.Count != 0)
                        {
                            hasDwgFilers = true;
                        }
                    }
                }
                // First visit: record persistent ids for the chosen sub-entity kinds. An entry
                // that exists but is empty (no kinds were chosen before) is filled now.
                if (!hasDwgFilers)
                {
                    // The entry is added before any filer, so an entity with no chosen kinds
                    // keeps an empty entry.
                    if (!faceEdgeVertexDwgFilerList[_Database.Filename].ContainsKey(entityObject.Handle.Value))
                    {
                        faceEdgeVertexDwgFilerList[_Database.Filename].Add(entityObject.Handle.Value, new Dictionary<Filer, IntPtr>());
                    }
                    if (allSubEntityFaceIds != null)
                    {
                        if (assocFaces)
                        {
                            allSubEntityFaceIds.ToList().ForEach(x =>
                            {
                                // Each persistent id is serialized into its own filer, which
                                // becomes the dictionary key; the value is the face's current
                                // transient index pointer.
                                AssocPersSubentityId faceDwgOutFields = subEntityIdProtocolExtension.CreateNewPersSubent(entityObject, new CompoundObjectId(entityObject.Id, database), x);
                                Filer faceDwgFiler = new Filer();
                                faceDwgOutFields.DwgOutFields(faceDwgFiler);
                                faceEdgeVertexDwgFilerList[_Database.Filename][entityObject.Handle.Value].Add(faceDwgFiler, x.IndexPtr);
                            });
                        }
                    }
                    if (allSubEntityEdgeIds != null)
                    {
                        if (assocEdges)
                        {
                            allSubEntityEdgeIds.ToList().ForEach(x =>
                            {
                                AssocPersSubentityId edgeDwgOutFields = subEntityIdProtocolExtension.CreateNewPersSubent(entityObject, new CompoundObjectId(entityObject.Id, database), x);
                                Filer edgeDwgFiler = new Filer();
                                edgeDwgOutFields.DwgOutFields(edgeDwgFiler);
                                faceEdgeVertexDwgFilerList[_Database.Filename][entityObject.Handle.Value].Add(edgeDwgFiler, x.IndexPtr);
                            });
                        }
                    }
                    if (allSubEntityVertexIds != null)
                    {
                        if (assocVertices)
                        {
                            allSubEntityVertexIds.ToList().ForEach(x =>
                            {
                                AssocPersSubentityId vertexDwgOutFields = subEntityIdProtocolExtension.CreateNewPersSubent(entityObject, new CompoundObjectId(entityObject.Id, database), x);
                                Filer vertexDwgFiler = new Filer();
                                vertexDwgOutFields.DwgOutFields(vertexDwgFiler);
                                faceEdgeVertexDwgFilerList[_Database.Filename][entityObject.Handle.Value].Add(vertexDwgFiler, x.IndexPtr);
                            });
                        }
                    }

                }
                else
                {
                    // Refresh pass. Each stored filer is read back into a persistent id and asked
                    // which transient sub-entity it maps to now; surviving ids are rewritten and
                    // get their new index, and the rest are removed. Removals and new indices are
                    // collected first, because changing the dictionary while its keys are
                    // enumerated throws.
                    List<Filer> dwgOutFiltersToRemove = new List<Filer>();
                    List<IntPtr> updateFaceIndexPtrList = new List<IntPtr>();
                    List<IntPtr> updateEdgeIndexPtrList = new List<IntPtr>();
                    List<IntPtr> updateVertexIndexPtrList = new List<IntPtr>();
                    Dictionary<Filer, IntPtr> dwgOutFilerWithNewIndexDictionary = new Dictionary<Filer, IntPtr>();
                    foreach (Filer dwgOutFiler in faceEdgeVertexDwgFilerList[_Database.Filename][entityObject.Handle.Value].Keys)
                    {
                        AssocPersSubentityId callDwgInFields = null;
                        AssocPersSubentityId.CreateObjectAndDwgInFields(database, dwgOutFiler, ref callDwgInFields);
                        // Read pointers are reset so the same filer can be read again on the next
                        // refresh.
                        dwgOutFiler.ResetReadPointers();
                        // Zero mapped sub-entities means the stored face, edge or vertex no longer
                        // resolves on this entity.
                        if (callDwgInFields.TransientSubentCount(entityObject) != 0)
                        {
                            try
                            {
                                // Only the first mapped sub-entity is used. Its kind decides which
                                // index list marks it as already covered.
                                if (callDwgInFields.GetTransientSubentIds(entityObject)[0].Type == SubentityType.Face)
                                {
                                    updateFaceIndexPtrList.Add(callDwgInFields.GetTransientSubentIds(entityObject)[0].IndexPtr);
                                }
                                else if (callDwgInFields.GetTransientSubentIds(entityObject)[0].Type == SubentityType.Edge)
                                {
                                    updateEdgeIndexPtrList.Add(callDwgInFields.GetTransientSubentIds(entityObject)[0].IndexPtr);
                                }
                                else if (callDwgInFields.GetTransientSubentIds(entityObject)[0].Type == SubentityType.Vertex)
                                {
                                    updateVertexIndexPtrList.Add(callDwgInFields.GetTransientSubentIds(entityObject)[0].IndexPtr);
                                }
                                // The refreshed persistent id is written back into the same filer,
                                // so that filer stays the key.
                                callDwgInFields.DwgOutFields(dwgOutFiler);
                                dwgOutFilerWithNewIndexDictionary.Add(dwgOutFiler, callDwgInFields.GetTransientSubentIds(entityObject)[0].IndexPtr);
                            }
                            catch (System.Exception ex)
                            {
                                // Any failure while mapping drops the stored id.
                                dwgOutFiltersToRemove.Add(dwgOutFiler);
                            }
                        }
                        else
                        {
                            dwgOutFiltersToRemove.Add(dwgOutFiler);
                        }
                    }

                    foreach (Filer dwgOutFilerToRemove in dwgOutFiltersToRemove)
                    {
                        faceEdgeVertexDwgFilerList[_Database.Filename][entityObject.Handle.Value].Remove(dwgOutFilerToRemove);
                    }

                    foreach (Filer faceDwgOutFilerWithNewIndex in dwgOutFilerWithNewIndexDictionary.Keys)
                    {
                        // Values are replaced only after enumeration has finished, and the filer
                        // keys stay the same.
                        faceEdgeVertexDwgFilerList[_Database.Filename][entityObject.Handle.Value][faceDwgOutFilerWithNewIndex] = dwgOutFilerWithNewIndexDictionary[faceDwgOutFilerWithNewIndex];
                    }
                    // dont't include new IndexPtr as the first for CreateNewPersSubent at the very beginning, because localisation of geometry keeps geometry components that are not appearing at startup
                    if (assocFaces)
                    {
                        // A current face whose index no stored id matched is new. It gets a
                        // persistent id, stored with the index that id resolves to now.
                        foreach (SubentityId x in allSubEntityFaceIds)
                        {
                            if (!updateFaceIndexPtrList.Contains(x.IndexPtr))
                            {
                                Filer faceDwgOutFields = new Filer();
                                AssocPersSubentityId faceSubDwgOutFields = subEntityIdProtocolExtension.CreateNewPersSubent(entityObject, new CompoundObjectId(entityObject.Id, database), x);
                                faceSubDwgOutFields.DwgOutFields(faceDwgOutFields);
                                faceEdgeVertexDwgFilerList[_Database.Filename][entityObject.Handle.Value].Add(faceDwgOutFields, faceSubDwgOutFields.GetTransientSubentIds(entityObject)[0].IndexPtr);
                            }
                        }

                    }
                    // Edges and then vertices follow the same rule as faces, each checked only
                    // against the index list of its own kind.
                    if (assocEdges)
                    {
                        foreach (SubentityId x in allSubEntityEdgeIds)
                        {
                            if (!updateEdgeIndexPtrList.Contains(x.IndexPtr))
                            {
                                Filer edgeDwgOutFields = new Filer();
                                AssocPersSubentityId edgeSubDwgOutFields = subEntityIdProtocolExtension.CreateNewPersSubent(entityObject, new CompoundObjectId(entityObject.Id, database), x);
                                edgeSubDwgOutFields.DwgOutFields(edgeDwgOutFields);
                                faceEdgeVertexDwgFilerList[_Database.Filename][entityObject.Handle.Value].Add(edgeDwgOutFields, edgeSubDwgOutFields.GetTransientSubentIds(entityObject)[0].IndexPtr);
                            }
                        }

                    }
                    if (assocVertices)
                    {
                        foreach (SubentityId x in allSubEntityVertexIds)
                        {
                            if (!updateVertexIndexPtrList.Contains(x.IndexPtr))
                            {
                                Filer vertexDwgOutFields = new Filer();
                                AssocPersSubentityId vertexSubDwgOutFields = subEntityIdProtocolExtension.CreateNewPersSubent(entityObject, new CompoundObjectId(entityObject.Id, database), x);
                                vertexSubDwgOutFields.DwgOutFields(vertexDwgOutFields);
                                faceEdgeVertexDwgFilerList[_Database.Filename][entityObject.Handle.Value].Add(vertexDwgOutFields, vertexSubDwgOutFields.GetTransientSubentIds(entityObject)[0].IndexPtr);
                            }
                        }

                    }
                }
            });
        }

        // ---------- Coloring ----------
        private Dictionary<string, List<SubentityId>> ColourEdges(Database database, Solid3d solid, out string bodyMaterialName, Dictionary<string, string> blockMaterialName, string blockLayerName, bool objectTypeSolid, bool objectTypeSurface, bool objectTypeCurve, bool objectTypePoint, bool assocFaces, bool assocEdges, bool assocVertices)
        {
            // Solid version. It resolves the body material, groups faces by their own resolved
            // material, then either paints faces and edges or fills the association cache. Without
            // the protocol extension it returns an empty map and an empty body material.
            bodyMaterialName = "";
            Dictionary<string, List<SubentityId>> materialSubentityDictionary = new Dictionary<string, List<SubentityId>>();
            string matName = string.Empty;
            database.UsingModelSpaceWrite(delegate(Transaction transaction, BlockTableRecord modelspace)
            {
                // get colour from entity
                IntPtr protocolClassPtr = solid.QueryX(RXObject.GetClass(typeof(AssocPersSubentityIdPE)));
                if (protocolClassPtr == IntPtr.Zero)
                {
                    return;
                }
                // SetSubentityColor below changes the solid, which needs it open for write.
                if (!solid.IsWriteEnabled)
                {
                    solid.UpgradeOpen();
                }
                AssocPersSubentityIdPE subEntityIdProtocolExtension = RXObject.Create(protocolClassPtr, false) as AssocPersSubentityIdPE;

                SubentityId[] allSubEntityFaceIds = subEntityIdProtocolExtension.GetAllSubentities(solid, SubentityType.Face);
                SubentityId[] allSubEntityEdgeIds = subEntityIdProtocolExtension.GetAllSubentities(solid, SubentityType.Edge);
                SubentityId[] allSubEntityVertexIds = subEntityIdProtocolExtension.GetAllSubentities(solid, SubentityType.Vertex);
                // getMaterialFromEntity and get for all it's subEntityFaces this material
                try
                {
                    // nested blocks, the blocks get priority - wenn im Block Material 'ByBlock' eingestellt ist, soll Material aus Layer genommen werden
                    if (blockMaterialName.ContainsKey(solid.BlockName))
                    {
                        // solid.BlockName is the name of the block that owns the solid, so solids
                        // inside a referenced definition take that reference's material. ByBlock
                        // and ByLayer values are kept out of this map when ExportGeometry builds
                        // it.
                        matName = blockMaterialName[solid.BlockName];
                    }
                    else
                    {
                        // Example: a top-level solid with material ByLayer on layer Walls gets
                        // Walls' material. The same solid inside a reference gets the material of
                        // the reference's layer.
                        ObjectId matId = solid.MaterialId;
                        Material matter = (Material)transaction.GetObject(matId, OpenMode.ForRead);
                        matName = matter.Name;

                        if (((blockLayerName == string.Empty) && (matName == "ByLayer")) || ((blockLayerName == string.Empty) && (matName == "ByBlock")))
                        {
                            matName = GetMaterialNameFromLayer(database, solid.Layer);
                        }
                        else if ((matName == "ByLayer") || (matName == "ByBlock"))
                        {
                            matName = GetMaterialNameFromLayer(database, blockLayerName);
                        }
                    }
                }
                catch (Autodesk.AutoCAD.Runtime.Exception ex)
                {
                    //If Material is not set, an error occurs.
                }

                allSubEntityFaceIds.ToList().ForEach(x =>
                {
                    try
                    {
                        // need to access the materials via getsubentitymaterial in order to get material information of the faces
                        ObjectId matId = solid.GetSubentityMaterial(x);
                        // Face materials follow the same ByLayer and ByBlock fallback as the body
                        // material.
                        Material matter = (Material)transaction.GetObject(matId, OpenMode.ForRead);
                        string faceFinishMaterialName = matter.Name;

                        if (((blockLayerName == string.Empty) && (faceFinishMaterialName == "ByLayer")) || ((blockLayerName == string.Empty) && (faceFinishMaterialName == "ByBlock")))
                        {
                            faceFinishMaterialName = GetMaterialNameFromLayer(database, solid.Layer);
                        }
                        else if ((faceFinishMaterialName == "ByLayer") || (faceFinishMaterialName == "ByBlock"))
                        {
                            faceFinishMaterialName = GetMaterialNameFromLayer(database, blockLayerName);
                        }

                        // Faces with an empty resolved name are left out, and so is a face whose
                        // material lookup throws, so the map may cover only some faces. Example:
                        // faces 1 and 3 on Steel and face 2 on Glass give Steel → [1, 3] and Glass
                        // → [2].
                        if ((materialSubentityDictionary != null) && (faceFinishMaterialName != "") && (!materialSubentityDictionary.ContainsKey(faceFinishMaterialName)))
                        {
                            materialSubentityDictionary.Add(faceFinishMaterialName, new List<SubentityId> { x });
                        }
                        else if ((materialSubentityDictionary != null) && (faceFinishMaterialName != "") && (materialSubentityDictionary.ContainsKey(faceFinishMaterialName)))
                        {
                            materialSubentityDictionary[faceFinishMaterialName].Add(x);
                        }
                    }
                    catch (Autodesk.AutoCAD.Runtime.Exception ex)
                    {
                    }
                });

                if (objectTypeCurve == false)
                {
                    // Faces and edges are numbered separately from 1, so the first face and the
                    // first edge both get RGB (0, 0, 1); the .txt keeps them apart through its
                    // FaceId and EdgeId lines. Within each kind, colours stay distinct up to
                    // 16,777,215 entries.
                    int colourIndex = 0;
                    allSubEntityFaceIds.ToList().ForEach(x =>
                    {
                        colourIndex++;
                        Autodesk.AutoCAD.Colors.Color newColour = CreateRgbColour(colourIndex);
                        solid.SetSubentityColor(x, newColour);
                    });
                    colourIndex = 0;
                    allSubEntityEdgeIds.ToList().ForEach(y =>
                    {
                        colourIndex++;
                        Autodesk.AutoCAD.Colors.Color newColour = CreateRgbColour(colourIndex);
                        solid.SetSubentityColor(y, newColour);
                    });
                }


                // In selection mode the solid's sub-entities go into the association cache instead
                // of being painted.
                if (objectTypeCurve)
                {
                    ProcessAssociativity(database, solid, assocFaces, assocEdges, assocVertices);
                }
            });
            // return -> materialSubentityDictionary with faceIds assigned to materials
            bodyMaterialName = matName;
            return materialSubentityDictionary;
        }

        private void ColourEdges(Database database, Surface surface, out string bodyMaterialName, Dictionary<string, string> blockMaterialName, string blockLayerName, bool objectTypeSolid, bool objectTypeSurface, bool objectTypeCurve, bool objectTypePoint, bool assocFaces, bool assocEdges, bool assocVertices)
        {
            // Surface version. It resolves only the body material, then paints faces and edges
            // with colour indexes or, in selection mode, fills the association cache. Without the
            // protocol extension the body material stays empty.
            bodyMaterialName = "";
            string matName = "";
            database.UsingModelSpaceWrite(delegate(Transaction transaction, BlockTableRecord modelspace)
            {
                IntPtr protocolClassPtr = surface.QueryX(RXObject.GetClass(typeof(AssocPersSubentityIdPE)));
                if (protocolClassPtr == IntPtr.Zero)
                {
                    return;
                }
                if (!surface.IsWriteEnabled)
                {
                    surface.UpgradeOpen();
                }
                AssocPersSubentityIdPE subEntityIdProtocolExtension = RXObject.Create(protocolClassPtr, false) as AssocPersSubentityIdPE;

                SubentityId[] allSubEntityFaceIds = subEntityIdProtocolExtension.GetAllSubentities(surface, SubentityType.Face);
                SubentityId[] allSubEntityEdgeIds = subEntityIdProtocolExtension.GetAllSubentities(surface, SubentityType.Edge);
                SubentityId[] allSubEntityVertexIds = subEntityIdProtocolExtension.GetAllSubentities(surface, SubentityType.Vertex);
                // getMaterialFromEntity and get for all it's subEntityFaces this material
                try
                {
                    // nested blocks, the blocks get priority - wenn im Block Material 'ByBlock' eingestellt ist, soll Material aus Layer genommen werden
                    if (blockMaterialName.ContainsKey(surface.BlockName))
                    {
                        // Same order as for solids: block map first, then the surface's own
                        // material, then the layer fallback.
                        matName = blockMaterialName[surface.BlockName];
                    }
                    else
                    {
                        ObjectId matId = surface.MaterialId;
                        Material matter = (Material)transaction.GetObject(matId, OpenMode.ForRead);

                        matName = matter.Name;

                        if (((blockLayerName == string.Empty) && (matName == "ByLayer")) || ((blockLayerName == string.Empty) && (matName == "ByBlock")))
                        {
                            matName = GetMaterialNameFromLayer(database, surface.Layer);
                        }
                        else if ((matName == "ByLayer") || (matName == "ByBlock"))
                        {
                            matName = GetMaterialNameFromLayer(database, blockLayerName);
                        }
                    }
                }
                catch (Autodesk.AutoCAD.Runtime.Exception ex)
                {
                    //If Material is not set, an error occurs.
                }
                if (objectTypeCurve == false)
                {
                    // Surfaces use indexed colours, not RGB. The first face gets index 2 because
                    // the counter is raised before use. Index values must stay within the
                    // colour-index range, so after 255 the counter starts again at 2 and surfaces
                    // with many faces reuse colours.
                    short colourIndex;
                    colourIndex = 1;

                    allSubEntityFaceIds.ToList().ForEach(x =>
                    {
                        try
                        {
                            // Trace: counter 1 gives 2, 2 gives 3, 254 gives 255, and 255 gives 2
                            // again.
                            colourIndex = (short)((colourIndex - 1) % 254 + 2);
                            Autodesk.AutoCAD.Colors.Color newColour = Autodesk.AutoCAD.Colors.Color.FromColorIndex(Autodesk.AutoCAD.Colors.ColorMethod.ByColor, colourIndex);
                        surface.SetSubentityColor(x, newColour);
                        }
                        catch (System.Exception ex)
                        {
                        }
                    });
                    // Edges restart the same sequence, so edge colour indexes repeat the face
                    // colour indexes.
                    colourIndex = 1;
                    allSubEntityEdgeIds.ToList().ForEach(y =>
                    {
                            colourIndex = (short)((colourIndex - 1) % 254 + 2);
                            Autodesk.AutoCAD.Colors.Color newColour = Autodesk.AutoCAD.Colors.Color.FromColorIndex(Autodesk.AutoCAD.Colors.ColorMethod.ByColor, colourIndex);
                        surface.SetSubentityColor(y, newColour);
                    });
                }

                if (objectTypeCurve)
                {
                    ProcessAssociativity(database, surface, assocFaces, assocEdges, assocVertices);
                }
            });
            bodyMaterialName = matName;
        }

        // ---------- for AcisOut ----------
        private string CreateFileName(string targetFileName, string folder, bool isSatFile, bool isDwgFile)
        {
            // Builds <temp folder>\<folder>\<drawing file name>_<counter> plus an extension: .sat
            // when isSatFile, else .dwg when isDwgFile, else .txt. Example: a drawing ending in
            // plan.dwg with counter 3 and isSatFile gives plan.dwg_3.sat in that folder.
            string fileName = string.Empty;

            string liveLinkCadFilesPath = Path.Combine(_RennetorTempFolder, folder);
            try
            {
                // Creating a folder that already exists does nothing. An IOException here is
                // ignored and the path is still returned.
                Directory.CreateDirectory(liveLinkCadFilesPath);
            }
            catch (IOException ex)
            {

            }

            // GetFileName keeps the drawing's extension, so names read like plan.dwg_3.txt.
            string onlyFileName = Path.GetFileName(targetFileName);
            fileName = Path.Combine(liveLinkCadFilesPath, string.Format("{0}_{1}", onlyFileName, _FileCounter));

            if (isSatFile)
            {
                fileName += ".sat";
            }
            else if (isDwgFile)
            {
                fileName += ".dwg";
            }
            else
            {
                fileName += ".txt";
            }
            return fileName;
        }

        /// <summary>
        /// Spreads the counter over three bytes as base-256 digits, red highest. Example: 300 gives
        /// (0, 1, 44) and 70000 gives (1, 17, 112). The solid ExportTxtFile reverses this with
        /// R*65536 + G*256 + B.
        /// </summary>
        private Autodesk.AutoCAD.Colors.Color CreateRgbColour(int colourIndex)
        {
            byte red = (byte)(colourIndex / (256 * 256));
            byte green = (byte)((colourIndex % (256 * 256)) / 256);
            byte blue = (byte)(colourIndex % 256);
            return Autodesk.AutoCAD.Colors.Color.FromRgb(red, green, blue);
        }

        /// <summary>
        /// Writes a surface's .txt: header, transform and instance id, then one line per face and
        /// edge with its index pointer twice and its colour index. A level 2 selection for the body
        /// material follows. If the protocol extension is missing, the file ends after the header
        /// and is not listed in _GeometryFiles.
        /// </summary>
        private void ExportTxtFile(string handle, string txtFileName, Surface surface, Matrix3d transform, string bodyMaterialName)
        {
            using (StreamWriter streamWriter = new StreamWriter(txtFileName))
            {
                // ---------- Kleine fortlaufende Id von AutoCAD innerhalb eines AutoCAD-Bodies/Flächenkörpers ----------

                streamWriter.WriteLine("Version: 1");
                if (_LinearUnit != "undefined")
                {
                    streamWriter.WriteLine("LengthUnit: {0}", _LinearUnit);
                }

                streamWriter.WriteLine("ColorAttribName: color");
                streamWriter.WriteLine(TransformToString(transform));
                streamWriter.WriteLine("InstanceID: {0}", handle);
                List<SubentityId> subentityIdFaceIdList = new List<SubentityId>();
                List<SubentityId> subentityIdEdgeIdList = new List<SubentityId>();
                if (surface != null)
                {
                    // ---------- Access PE from AutoCAD Found in Edges ----------
                    IntPtr protocolClassPtr = surface.QueryX(RXObject.GetClass(typeof(AssocPersSubentityIdPE)));
                    if (protocolClassPtr == IntPtr.Zero)
                    {
                        return;
                    }
                    AssocPersSubentityIdPE subEntityIdProtocolExtension = RXObject.Create(protocolClassPtr, false) as AssocPersSubentityIdPE;
                    // ---------- Definition FaceId, FaceMinIndex ----------            
                    SubentityId[] allSubEntityFaceIds = subEntityIdProtocolExtension.GetAllSubentities(surface, SubentityType.Face);
                    allSubEntityFaceIds.ToList().ForEach(x =>
                    {
                        try
                        {
                            Autodesk.AutoCAD.Colors.Color faceColour = surface.GetSubentityColor(x);
                            // Example: face index 5 painted with colour index 7 gives "FaceId: 5,
                            // 5, 7".
                            streamWriter.WriteLine("FaceId: {1}, {1}, {0}", faceColour.ColorIndex, x.IndexPtr.ToString());
                            // Only faces whose colour could be read are kept for the anchor lookup
                            // in GetBodyMinString.
                            subentityIdFaceIdList.Add(x);
                        }
                        catch (Autodesk.AutoCAD.Runtime.Exception ex)
                        {
                        }
                    });
                    // ---------- Definition EdgeId ----------    
                    SubentityId[] allSubEntityEdgeIds = subEntityIdProtocolExtension.GetAllSubentities(surface, SubentityType.Edge);
                    allSubEntityEdgeIds.ToList().ForEach(x =>
                    {
                        try
                        {
                            Autodesk.AutoCAD.Colors.Color faceColour = surface.GetSubentityColor(x);
                            streamWriter.WriteLine("EdgeId: {1}, {1}, {0}", faceColour.ColorIndex, x.IndexPtr.ToString());
                            subentityIdEdgeIdList.Add(x);
                        }
                        catch (Autodesk.AutoCAD.Runtime.Exception ex)
                        {
                        }
                    });
                }

                if (bodyMaterialName != "")// There are no subentities that have different colors, so there is a possibility to take the bodyMaterialName
                {
                    // The anchor is the smallest listed edge index, or the smallest face index
                    // when no edge was listed. An object with neither gets an empty BodySel value.
                    streamWriter.WriteLine("SelectionId: " + bodyMaterialName + " ACAD surface");
                    streamWriter.WriteLine("SelectionName: " + bodyMaterialName + ".surface");
                    streamWriter.WriteLine("SelectionLevel: 2");
                    streamWriter.WriteLine("InstanceIDSel: " + handle);
                    // Has to be defined only at one of the subentities (e. g. minimum subentity index,
                    streamWriter.WriteLine("BodySel: " + GetBodyMinString(subentityIdFaceIdList, subentityIdEdgeIdList));
                }
                // The file is listed even when the body material is empty, as long as the protocol
                // extension was found.
                _GeometryFiles.Add(txtFileName);
            }
        }

        /// <summary>
        /// Writes a solid's .txt: header with the truecolor attribute, transform and instance id,
        /// then one line per face and edge with its true-colour number. After that come a level 2
        /// selection per face material and a level 3 selection for the body material. Called with a
        /// null solid for regions and bodies, in which case only the header is written. A missing
        /// protocol extension ends the file after the header without listing it.
        /// </summary>
        private void ExportTxtFile(string handle, string txtFileName, Solid3d solid, Matrix3d transform, Dictionary<string, List<SubentityId>> materialSubentityDictionary, string bodyMaterialName)
        {
            try
            {
                using (StreamWriter streamWriter = new StreamWriter(txtFileName))
                {
                    // ---------- Kleine fortlaufende Id von AutoCAD innerhalb eines AutoCAD-Bodies/Flächenkörpers ----------

                    streamWriter.WriteLine("Version: 1");
                    if (_LinearUnit != "undefined")
                    {
                        streamWriter.WriteLine("LengthUnit: {0}", _LinearUnit);
                    }

                    streamWriter.WriteLine("ColorAttribName: truecolor");
                    streamWriter.WriteLine(TransformToString(transform));
                    streamWriter.WriteLine("InstanceID: {0}", handle);
                    List<SubentityId> subentityIdFaceIdList = new List<SubentityId>();
                    List<SubentityId> subentityIdEdgeIdList = new List<SubentityId>();

                    if (solid != null)
                    {
                        // ---------- Access PE from AutoCAD Found in Edges ----------
                        IntPtr protocolClassPtr = solid.QueryX(RXObject.GetClass(typeof(AssocPersSubentityIdPE)));
                        if (protocolClassPtr == IntPtr.Zero)
                        {
                            return;
                        }
                        AssocPersSubentityIdPE subEntityIdProtocolExtension = RXObject.Create(protocolClassPtr, false) as AssocPersSubentityIdPE;
                        // ---------- Definition FaceId, FaceMinIndex ----------            
                        SubentityId[] allSubEntityFaceIds = subEntityIdProtocolExtension.GetAllSubentities(solid, SubentityType.Face);
                        allSubEntityFaceIds.ToList().ForEach(x =>
                        {
                            try
                            {
                                Autodesk.AutoCAD.Colors.Color faceColour = solid.GetSubentityColor(x);
                            // Example: a face painted (0, 1, 44) by CreateRgbColour(300) is
                            // written as _TrueColourBase + 300, so the number reflects the face's
                            // place in the painting order.
                            int trueColour = _TrueColourBase + faceColour.Red * 65536 + faceColour.Green * 256 + faceColour.Blue;
                            streamWriter.WriteLine("FaceId: {1}, {1}, {0}", trueColour, x.IndexPtr.ToString());
                            subentityIdFaceIdList.Add(x);
                            }
                            catch (Autodesk.AutoCAD.Runtime.Exception ex)
                            {
                            }
                        });

                        // ---------- Definition EdgeId ----------    
                        SubentityId[] allSubEntityEdgeIds = subEntityIdProtocolExtension.GetAllSubentities(solid, SubentityType.Edge);
                        allSubEntityEdgeIds.ToList().ForEach(x =>
                        {
                            try
                            {
                                Autodesk.AutoCAD.Colors.Color faceColour = solid.GetSubentityColor(x);
                            int trueColour = _TrueColourBase + faceColour.Red * 65536 + faceColour.Green * 256 + faceColour.Blue;
                            streamWriter.WriteLine("EdgeId: {1}, {1}, {0}", trueColour, x.IndexPtr.ToString());
                            subentityIdEdgeIdList.Add(x);
                            }
                            catch (Autodesk.AutoCAD.Runtime.Exception ex)
                            {
                            }
                        });
                    }

                        // ---------- true colours can not be exported to RENNETOR, possibilty for further investigation ----------
                        if (materialSubentityDictionary.Keys.Count != 0)
                        {
                            StringBuilder selectionIdname = new StringBuilder();
                            // One level 2 selection per face material, listing only faces whose
                            // colour line was written; a material whose faces all failed there
                            // writes nothing. Example: Glass on faces 12 and 15 gives "FaceSel: 12
                            // 15".
                            foreach (string bodyTempMaterialName in materialSubentityDictionary.Keys)
                            {
                                // no selectionname, no selectionid -> will be taken from body attribute since sat-file exports selectionname
                                List<int> surfaceMinFace = new List<int>();
                                foreach (var subEntId in materialSubentityDictionary[bodyTempMaterialName])
                                {
                                    if (subentityIdFaceIdList.Contains(subEntId))
                                    {
                                        // The index pointer's decimal text is parsed back to int
                                        // for the face list.
                                        int minIndex = int.Parse(subEntId.IndexPtr.ToString());
                                        surfaceMinFace.Add(minIndex);
                                    }
                                }
                                if (surfaceMinFace.Count != 0)
                                {
                                    streamWriter.WriteLine("SelectionId: " + bodyTempMaterialName + " ACAD surface");
                                    streamWriter.WriteLine("SelectionName: " + bodyTempMaterialName + ".surface");
                                    streamWriter.WriteLine("SelectionLevel: 2");
                                    streamWriter.WriteLine("InstanceIDSel: " + handle);
                                    // BodyId anchors this selection on the body the same way
                                    // BodySel does for the body-material selection.
                                    streamWriter.WriteLine("BodyId: " + GetBodyMinString(subentityIdFaceIdList, subentityIdEdgeIdList));
                                    string facesString = "";
                                    surfaceMinFace.ForEach(x =>
                                    {
                                        facesString += " ";
                                        facesString += x;
                                    });
                                    streamWriter.WriteLine("FaceSel:" + facesString);
                                }
                            }
                        }

                        // The level 3 selection for the whole body is written even when per-face
                        // selections were written above.
                        if (bodyMaterialName != "")
                        {
                            streamWriter.WriteLine("SelectionId: " + bodyMaterialName + " ACAD ");
                            streamWriter.WriteLine("SelectionName: " + bodyMaterialName);
                            streamWriter.WriteLine("SelectionLevel: 3");
                            streamWriter.WriteLine("InstanceIDSel: " + handle);
                            // Has to be defined only at one of the subentities (e. g. minimum subentity index,
                            streamWriter.WriteLine("BodySel: " + GetBodyMinString(subentityIdFaceIdList, subentityIdEdgeIdList));
                        }
                    _GeometryFiles.Add(txtFileName);
                }
            }
            catch (Autodesk.AutoCAD.Runtime.Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Writes the matrix row by row as 16 numbers separated by commas, in the invariant culture.
        /// </summary>
        private string TransformToString(Matrix3d transform)
        {
            string transformString = string.Empty;
            string[] data = new string[16];

            // Invariant culture keeps the decimal separator a period, e.g. 0.5 rather than 0,5,
            // which would clash with the comma separators.
            data = Array.ConvertAll(transform.ToArray(), d => d.ToString(System.Globalization.CultureInfo.InvariantCulture));

            transformString = "Transform: ";
            // The loops append the first twelve values, each with a trailing comma, and the last
            // four are appended after them. The identity matrix gives "Transform:
            // 1,0,0,0,0,1,0,0,0,0,1,0,0,0,0,1".
            for (int j = 0; j < 3; j++)
            {
                for (int i = 0; i < 4; i++)
                {
                    transformString = transformString + data[j * 4 + i];
                    transformString = transformString + ",";
                }
            }
            transformString = transformString + data[12];
            transformString = transformString + ",";
            transformString = transformString + data[13];
            transformString = transformString + ",";
            transformString = transformString + data[14];
            transformString = transformString + ",";
            transformString = transformString + data[15];
            return transformString;
        }

        /// <summary>
        /// Picks an anchor sub-entity for a selection: the smallest edge index if any edge was
        /// listed, otherwise the smallest face index, otherwise an empty string. Example: edges 7,
        /// 3 and 12 give "BodyMinEdge$3"; with no edges, faces 9 and 4 give "BodyMinFace$4".
        /// </summary>
        private static string GetBodyMinString(List<SubentityId> subentityIdFaceIdList, List<SubentityId> subentityIdEdgeIdList)
        {
            string barverhaeltnis = "";

            int sourceMinIndex = Int32.MaxValue;
            SubentityId indexSourceId = SubentityId.Null;
            if (subentityIdEdgeIdList.Count != 0)
            {
                indexSourceId = subentityIdEdgeIdList.First();
                foreach (var subEntityId in subentityIdEdgeIdList)
                {
                    var subEntityIdPtr = subEntityId.IndexPtr;
                    // The index pointer's decimal text is parsed as int for comparison. Starting
                    // from Int32.MaxValue lets the first element set the minimum.
                    if (int.Parse(subEntityIdPtr.ToString()) < sourceMinIndex)
                    {
                        var indexPtr = subEntityId.IndexPtr;
                        sourceMinIndex = int.Parse(indexPtr.ToString());
                    }
                }
                barverhaeltnis = "BodyMinEdge$" + sourceMinIndex;
            }
            else if (subentityIdFaceIdList.Count != 0)
            {
                indexSourceId = subentityIdFaceIdList.First();
                foreach (var subEntityId in subentityIdFaceIdList)
                {
                    var subEntityIdPtr = subEntityId.IndexPtr;
                    if (int.Parse(subEntityIdPtr.ToString()) < sourceMinIndex)
                    {
                        sourceMinIndex = int.Parse(subEntityId.IndexPtr.ToString());
                    }
                }
                barverhaeltnis = "BodyMinFace$" + sourceMinIndex;
            }

            return barverhaeltnis;
        }

        }
}
