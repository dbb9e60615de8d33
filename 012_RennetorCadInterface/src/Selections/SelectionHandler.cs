/*
 * Stores, clears, loads and merges named Inventor selections. Serialized selection data lives in a
 * private storage named "InvSel" inside a document, as one stream named by c_SelectionsVarName.
 * Saving and clearing rewrite that stream for the top-level document and, for assemblies, for each
 * distinct component document reached through the top-level occurrences. Loading copies the stream
 * into a MemoryStream, which the component save path turns into a DocumentDictionary through
 * SerializeDeserializeSelections. The remaining methods merge loaded selections into the active
 * document's dictionary, probe the live entities and copy one document's selections. Every storage
 * path releases its COM storage and stream in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Inventor;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.IO;
using Rennetor.BidirectionalBase.Communication;
using System.Windows.Forms;

namespace Rennetor.CadInterface.Selections
{
    public class SelectionHandler
    {
        /// <summary>
        /// Every save, clear and load uses this stream name, so changing it makes data saved
        /// earlier unreadable by LoadSelectionsFromInventorFile.
        /// </summary>
        private const string c_SelectionsVarName = "InvSelStr";

        private Inventor.Application m_InventorApplication;

        public SelectionHandler(Inventor.Application inventorApplication)
        {
            m_InventorApplication = inventorApplication;
        }

        #region Public Methods

        /// <summary>
        /// Save document selections in the Inventor file.
        /// </summary>
        /// <param name="topLevelDocument">Current opened document.</param>
        /// <param name="fileStream">The stream containing the selction data.</param>
        /// <returns>Indication of succes.</returns>
        public bool SaveSelectionsToInventorFile(Inventor.Document topLevelDocument, Stream fileStream, SelectionsDictionary selections)
        {
            // Writes the bytes of fileStream, already serialized by the caller, into the top-level
            // document's selection stream. For assemblies it then reconciles the component
            // documents against selections. The finally block closes fileStream on every path,
            // including the early false returns, so the caller cannot reuse it.
            IStream istream = null;

			IStorage storage = null;

            try
            {
                if (topLevelDocument != null)
                {
					// Open the top level document privte storage
					storage = (IStorage) topLevelDocument.GetPrivateStorage("InvSel", true);

                    if (storage == null)
                    {
                        return false;
                    }

					// Create a stream that will represent the selection storage.
					storage.CreateStream(c_SelectionsVarName, (uint)(STGM.CREATE | STGM.READWRITE | STGM.SHARE_EXCLUSIVE), 0, 0, out istream);

                    if (istream == null)
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }

                // The serialized bytes are gathered into a List and turned into an array, so that
                // IStream.Write receives one contiguous buffer.
                byte[] serializedSelection = new byte[0];
                List<byte> buffer = new List<byte>();

                // Make sure that the sream is at the beginning.
                fileStream.Position = 0;

                // Copy the memory stream to a byte buffer.
                int idx;
                // A stream that has just been written sits with its position at the end. Without
                // the reset above, every ReadByte would return -1 and an empty buffer would be
                // written. Bytes are copied one at a time up to Length, and any -1 is skipped, so
                // a 3-byte stream yields a 3-byte array.
                for (idx = 0; idx < fileStream.Length; idx++)
                {
                    int currentByte = fileStream.ReadByte();
                    if (currentByte != -1) buffer.Add(Convert.ToByte(currentByte));
                }
                
                serializedSelection = buffer.ToArray();
                // Close the memory stream.
                fileStream.Close();

                // new IntPtr() is IntPtr.Zero, so IStream.Write is not asked to report how many
                // bytes it wrote.
                IntPtr cbWritten = new IntPtr();

                // Write the selection buffer into a stream.
                istream.Write(serializedSelection, serializedSelection.Length, cbWritten);
                // The stream is committed first and its parent storage second, so that the storage
                // commit includes the new stream content.
                istream.Commit((int)STGC.OVERWRITE);

                // Save the changes.
                storage.Commit((uint)STGC.OVERWRITE);
            }
            catch (Exception)
            {
            }
            finally // Make sure that the objects are released when done/error.
            {
                // Runs on both the normal path and the early-return paths, releasing the COM
                // stream and storage. Any exception from the try block has already been discarded
                // by the empty catch, and the return value does not change.
                if (istream != null)
                {
                    Marshal.ReleaseComObject(istream);
                    istream = null;
                }

                if (storage != null)
                {
                    Marshal.ReleaseComObject(storage);
                    storage = null;
                }

                fileStream.Close();
            }

            // Check if the input Inventor file is an assembly document.
            if (topLevelDocument.DocumentType == DocumentTypeEnum.kAssemblyDocumentObject)
            {
                // Only assemblies go on to their component documents, and the method then returns
                // that call's result. A false from the component pass therefore replaces the true
                // of the top-level write.
                return SaveSelectionsToInventorComponents(topLevelDocument, selections);
            }

            return true;
        }


        /// <summary>
        /// Save document selections in lnked component Inventor files.
        /// </summary>
        /// <param name="topLevelDocument">Current opened document.</param>
        /// <param name="selectionNamesToBesaved">The selections of the current document.</param>
        /// <returns>Indication of succes.</returns>
        private bool SaveSelectionsToInventorComponents(Inventor.Document topLevelDocument, SelectionsDictionary selectionNamesToBesaved)
        {
            // Each distinct component document is handled once, even when several occurrences
            // share it. Only documents that already hold selection data are rewritten, and only
            // when a selection was renamed or dropped. Only the occurrences directly under the
            // top-level assembly are visited.
            var componentDocuments = new List<Document>();
            AssemblyDocument assemblyDocument = (AssemblyDocument)topLevelDocument;
            AssemblyComponentDefinition asmDef = assemblyDocument.ComponentDefinition;

            // Every iteration reuses these two references. The finally block releases and nulls
            // them each time, including after continue, so none carries into the next component.
            IStream istream = null;

            IStorage storage = null;

            // Get a list of component documents that will be used to test and store the selections.
            foreach (ComponentOccurrence occurrence in asmDef.Occurrences)
            {
                // The null check on occurrence runs before its Definition is read. The as-cast
                // yields null for a definition document that is not a Document, and the else
                // branch below handles that case.
                if (occurrence != null && !componentDocuments.Contains(occurrence.Definition.Document as Document))
                {
                    Document componentDocument = occurrence.Definition.Document as Document;

                    try
                    {
                        if (componentDocument != null)
                        {
                            componentDocuments.Add(componentDocument);

                            DocumentDictionary loadedDocumentDictionary = null;
                            // The out parameter of LoadSelectionsFromInventorFile replaces this
                            // MemoryStream, because that method assigns a new stream on every
                            // path.
                            Stream stream = new MemoryStream();

                            if (LoadSelectionsFromInventorFile(componentDocument, out stream))
                            {
                                try
                                {
                                    // The component's data is read using the top-level document's
                                    // name. A deserialization exception leaves
                                    // loadedDocumentDictionary null, so this component is skipped.
                                    loadedDocumentDictionary = SerializeDeserializeSelections.GetDocumentDictionary(stream, Utils.GetDocumentName(topLevelDocument));
                                }
                                catch (Exception)
                                {

                                }
                                stream.Close();
                            }

                            // Components without stored selections, or whose stored dictionary has
                            // no documents, are left untouched.
                            if (loadedDocumentDictionary == null || loadedDocumentDictionary.Keys.Count == 0)
                            {
                                continue;
                            }

                            // Maps each loadedSelectionName (the name under which a selection was
                            // loaded from a component) to that selection's current name in
                            // selectionNamesToBesaved. For example, a selection now called Inlet
                            // that was loaded as Face1 gives Face1 → Inlet. When two selections
                            // share a loaded name, the first one wins.
                            Dictionary<string, string> existingSelections = new Dictionary<string, string>();

                            foreach (string selectionName in selectionNamesToBesaved.Keys)
                            {
                                // The break stops at the first entity that qualifies, so each
                                // selection contributes at most one mapping.
                                foreach (SelectionEntityObject seo in selectionNamesToBesaved[selectionName])
                                {
                                    if (seo.isLoadedFromComponent == true && existingSelections.ContainsKey(seo.loadedSelectionName) == false)
                                    {
                                        existingSelections.Add(seo.loadedSelectionName, selectionName);

                                        break;
                                    }
                                }
                            }

                            // Only the first document key of the component's stored data is used.
                            // The check above guarantees that at least one exists.
                            string documentName = string.Empty;
                            foreach (string key in loadedDocumentDictionary.Keys)
                            {
                                documentName = key;
                                break;
                            }

                            // needToSave becomes true when a stored selection is renamed or
                            // removed. If neither happens, the component's stream is not
                            // rewritten.
                            bool needToSave = false;

                            foreach (string key in existingSelections.Keys)
                            {
                                // A stored selection whose loaded name now maps to a different
                                // current name is renamed: its entities are added under the
                                // current name and the old entry is removed. With Face1 → Inlet,
                                // stored Face1 becomes Inlet. A mapping to the same name changes
                                // nothing.
                                if (loadedDocumentDictionary[documentName].ContainsKey(key) == true && existingSelections[key] != key)
                                {
                                    foreach (SelectionEntityObject seo in loadedDocumentDictionary[documentName][key])
                                    {
                                        loadedDocumentDictionary.Add(documentName, existingSelections[key], seo);// Add selection with the existing name
                                    }

                                    loadedDocumentDictionary[documentName].Remove(key); // Remove selection with the loaded from file name
                                    needToSave = true;
                                }
                            }

                            // A stored selection is deleted when its name is neither a loaded name
                            // nor a current name. With Face1 → Inlet, a stored selection called
                            // Old is removed and Inlet stays. The names are collected first so
                            // that Keys is not changed while it is being enumerated.
                            List<string> selectionsToBeDelete = new List<string>();

                            foreach (string key in loadedDocumentDictionary[documentName].Keys)
                            {
                                if (existingSelections.ContainsKey(key) == false && existingSelections.ContainsValue(key) == false)
                                {
                                    selectionsToBeDelete.Add(key);
                                }
                            }

                            if (selectionsToBeDelete.Count != 0)
                            {
                                needToSave = true;
                                foreach (string s in selectionsToBeDelete)
                                {
                                    loadedDocumentDictionary[documentName].Remove(s);
                                }
                            }

                            // Nothing was renamed or removed, so the component keeps its stored
                            // data unchanged.
                            if (needToSave == false)
                            {
                                continue;
                            }

                            // The edited selections are copied into a new dictionary that holds
                            // only documentName. CopyDocumentDictionary assigns fields by
                            // reference, so the copy shares entity objects and byte arrays with
                            // the loaded dictionary.
                            DocumentDictionary finalDocumentDictionary = new DocumentDictionary();

                            CopyDocumentDictionary(loadedDocumentDictionary, finalDocumentDictionary, documentName);

                            Stream fileStream = new MemoryStream();

                            // Serialization goes into memory first, and the bytes are then copied
                            // into an array the same way as for the top-level document.
                            SerializeDeserializeSelections.SaveDocumentDictionary(fileStream, finalDocumentDictionary, documentName, componentDocument);

                            byte[] serializedSelection = new byte[0];
                            List<byte> buffer = new List<byte>();

                            // Make sure that the sream is at the beginning.
                            fileStream.Position = 0;

                            // Copy the memory stream to a byte buffer.
                            int idx;
                            for (idx = 0; idx < fileStream.Length; idx++)
                            {
                                int currentByte = fileStream.ReadByte();
                                if (currentByte != -1) buffer.Add(Convert.ToByte(currentByte));
                            }

                            serializedSelection = buffer.ToArray();

                            // Close the memory stream.
                            fileStream.Close();

                            IntPtr cbWritten = new IntPtr();

                            // The storage is opened only after serialization has succeeded. A null
                            // storage or stream returns false at once, which ends the whole loop
                            // and leaves later components unprocessed. The finally block still
                            // releases whatever was opened.
                            storage = (IStorage)componentDocument.GetPrivateStorage("InvSel", true);
                           
                            if (storage == null)
                            {
                                return false;
                            }

                            // As in the top-level save, CREATE replaces the component's previous
                            // stream content with the new bytes.
                            storage.CreateStream(c_SelectionsVarName, (uint)(STGM.CREATE | STGM.READWRITE | STGM.SHARE_EXCLUSIVE), 0, 0, out istream);

                            if (istream == null)
                            {
                                return false;
                            }

                            // Write the selection buffer into a stream.
                            istream.Write(serializedSelection, serializedSelection.Length, cbWritten);
                            istream.Commit((int)STGC.OVERWRITE);

                            // Save the changes.
                            storage.Commit((uint)STGC.OVERWRITE);

                            // Marks the component document as modified after its private storage
                            // has been rewritten.
                            componentDocument.Dirty = true;
                        }
                        else
                        {
                            // A component whose definition document does not cast to Document ends
                            // the whole method with false.
                            return false;
                        }
                    }
                    catch (Exception)
                    {
                    }
                    finally // Make sure that the objects are released when done/error.
                    {
                        // An exception in one component is discarded by the empty catch, and the
                        // loop moves on to the next occurrence. This block still releases that
                        // component's COM objects.
                        if (istream != null)
                        {
                            Marshal.ReleaseComObject(istream);
                            istream = null;
                        }

                        if (storage != null)
                        {
                            Marshal.ReleaseComObject(storage);
                            storage = null;
                        }
                    }
                }
            }

            // Reached when every visited component was either skipped or rewritten without an
            // early false. Discarded exceptions do not change this result.
            return true;
        }

        /// <summary>
        /// Clear selections in the Inventor file.
        /// </summary>
        /// <param name="topLevelDocument">Current opened document.</param>
        /// <returns>Indication of succes.</returns>
        public bool ClearSelectionsInInventorFile(Inventor.Document topLevelDocument)
        {
            // Overwrites the top-level selection stream with the ASCII bytes of strLine, then does
            // the same for each component document when the document is an assembly. STGM.CREATE
            // discards the earlier stream content, so the previously saved selections are gone
            // after this call.
            IStream istream = null;

            IStorage storage = null;

            String strLine = "";
            Byte[] serializedSelection = System.Text.Encoding.ASCII.GetBytes(strLine);
            // A zero pointer, so the written byte count is not reported.
            IntPtr cbWritten = new IntPtr();

            try
            {
                if (topLevelDocument != null)
                {
                    // Open the top level document privte storage
                    storage = (IStorage)topLevelDocument.GetPrivateStorage("InvSel", true);

                    // A null storage ends the call with false before anything is written. The
                    // finally block releases only what was opened.
                    if (storage == null)
                    {
                        return false;
                    }

                    // Create a stream that will represent the selection storage.
                    storage.CreateStream(c_SelectionsVarName, (uint)(STGM.CREATE | STGM.READWRITE | STGM.SHARE_EXCLUSIVE), 0, 0, out istream);

                    if (istream == null)
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }

                // Write the selection buffer into a stream.
                istream.Write(serializedSelection, serializedSelection.Length, cbWritten);
                // Same commit order as the save path: the stream first, then its storage.
                istream.Commit((int)STGC.OVERWRITE);

                // Save the changes.
                storage.Commit((uint)STGC.OVERWRITE);
            }
            catch (Exception)
            {
            }
            finally // Make sure that the objects are released when done/error.
            {
                if (istream != null)
                {
                    Marshal.ReleaseComObject(istream);
                    istream = null;
                }

                if (storage != null)
                {
                    Marshal.ReleaseComObject(storage);
                    storage = null;
                }
            }

            // As with saving, an exception above is discarded, and an assembly then returns the
            // result of clearing its components.
            if (topLevelDocument.DocumentType == DocumentTypeEnum.kAssemblyDocumentObject)
            {
                return ClearSelectionsInInventorComponents(topLevelDocument);
            }

            return true;
        }

        /// <summary>
        /// Clear selections in the Inventor component files.
        /// </summary>
        /// <param name="topLevelDocument">Current opened document.</param>
        /// <returns>Indication of succes.</returns>
        private bool ClearSelectionsInInventorComponents(Inventor.Document topLevelDocument)
        {
            // Unlike the save path, every distinct component document reached by a top-level
            // occurrence is rewritten and marked Dirty. There is no check for existing selection
            // data.
            List<Document> componentDocuments = new List<Document>();
            AssemblyDocument assemblyDocument = (AssemblyDocument)topLevelDocument;
            AssemblyComponentDefinition asmDef = assemblyDocument.ComponentDefinition;

            IStream istream = null;

            IStorage storage = null;

            String strLine = "";
            Byte[] serializedSelection = System.Text.Encoding.ASCII.GetBytes(strLine);
            IntPtr cbWritten = new IntPtr();

            // Get a list of component documents that will be used to test and store the selections.
            foreach (ComponentOccurrence occurrence in asmDef.Occurrences)
            {
                // Documents already cleared are skipped, so a part used by many occurrences is
                // written once.
                if (occurrence != null && !componentDocuments.Contains(occurrence.Definition.Document as Document))
                {
                    Document componentDocument = occurrence.Definition.Document as Document;

                    try
                    {
                        if (componentDocument != null)
                        {
                            // The document is recorded before any storage work, so later
                            // occurrences skip it even if an exception discards the work below.
                            componentDocuments.Add(componentDocument);

                            storage = (IStorage)componentDocument.GetPrivateStorage("InvSel", true);

                            if (storage == null)
                            {
                                // A null storage or stream, or a definition document that is not a
                                // Document, returns false and stops clearing the remaining
                                // components.
                                return false;
                            }

                            // Create a stream that will represent the selection storage.
                            storage.CreateStream(c_SelectionsVarName, (uint)(STGM.CREATE | STGM.READWRITE | STGM.SHARE_EXCLUSIVE), 0, 0, out istream);

                            if (istream == null)
                            {
                                return false;
                            }

                            // Write the selection buffer into a stream.
                            istream.Write(serializedSelection, serializedSelection.Length, cbWritten);
                            istream.Commit((int)STGC.OVERWRITE);

                            // Save the changes.
                            storage.Commit((uint)STGC.OVERWRITE);

                            componentDocument.Dirty = true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    catch (Exception)
                    {
                    }
                    finally // Make sure that the objects are released when done/error.
                    {
                        // Exceptions for one component are discarded and the loop continues. The
                        // shared COM references are released here on every path.
                        if (istream != null)
                        {
                            Marshal.ReleaseComObject(istream);
                            istream = null;
                        }

                        if (storage != null)
                        {
                            Marshal.ReleaseComObject(storage);
                            storage = null;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Load selections from the current document inventor file.
        /// </summary>
        /// <param name="topLevelDocument">Current opened document.</param>
        /// <param name="stream">A stream containing the selection data.</param>
        /// <returns>Indication of succes.</returns>
        public bool LoadSelectionsFromInventorFile(Document topLevelDocument, out Stream stream)
        {
            // Copies the raw bytes of the document's selection stream into a new MemoryStream.
            // stream is assigned before anything else, so callers always receive a stream, and it
            // is empty when false is returned. False covers a missing "InvSel" storage, a null
            // storage or stream, and any exception.
            IStream istream = null;

            IStorage storage = null;

            System.Runtime.InteropServices.ComTypes.STATSTG istat = new System.Runtime.InteropServices.ComTypes.STATSTG();

            stream = new MemoryStream();

            try
            {
                // Returning here avoids opening a storage the document does not have. The call
                // below passes false, unlike the save and clear paths.
                if (topLevelDocument.HasPrivateStorage("InvSel") == false)
                {
                    return false;
                }

                // Open the top level document privte storage
                storage = (IStorage)topLevelDocument.GetPrivateStorage("InvSel", false);

                if (storage == null)
                {
                    return false;
                }

                // Open the stream that represents the selection storage.
                storage.OpenStream(c_SelectionsVarName, (IntPtr)0, (uint)(STGM.READWRITE | STGM.SHARE_EXCLUSIVE), 0, out istream);

                if (istream == null)
                {
                    return false;
                }

                // Get the streams stat.
                istream.Stat(out istat, (int)STATFLAG.DEFAULT);

                // The buffer is sized from the Stat size and filled by a single Read whose byte
                // count is not reported. For example, a 120-byte stream gives a 120-byte buffer.
                byte[] serializedSelection = new byte[istat.cbSize];
                IntPtr cbRead = new IntPtr();

                // Writte all the stream to a buffer of serialzed string.
                istream.Read(serializedSelection, serializedSelection.Length, cbRead);
                istream.Commit((int)STGC.CONSOLIDATE);

                // The bytes are written from position 0, and the stream is left positioned at its
                // end (120 after 120 bytes). A reader has to seek back to 0 first.
                stream.Position = 0;
                                
                foreach(byte b in serializedSelection)
                {
                    stream.WriteByte(b);
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
            finally // Make sure that the objects are released when done/error.
            {
                if (istream != null)
                {
                    Marshal.ReleaseComObject(istream);
                    istream = null;
                }

                if (storage != null)
                {
                    Marshal.ReleaseComObject(storage);
                    storage = null;
                }
            }
        }

        /// <summary>
        /// Add selections loaded from file to the loaded document dictionary.
        /// </summary>
        /// <param name="newDocumentDictionary">The document dictionary containing the already selected selections.</param>
        /// <param name="loadedDocumentDictionary">The document dictionary containing the loaded selections.</param>
        /// <param name="activeDocumentName">The name of the document that will contain the loaded selections.</param>
        public void AddLoadedSelectionsToActiveDocumentDictionary(Rennetor.CadInterface.Selections.DocumentDictionary newDocumentDictionary, Rennetor.CadInterface.Selections.DocumentDictionary loadedDocumentDictionary, string activeDocumentName)
        {
            // Merges every selection of every document in loadedDocumentDictionary into
            // newDocumentDictionary under activeDocumentName; the loaded document names are not
            // kept. alreadyExists is always false again before the next entity, because it is only
            // left true in the branch that resets it.
            bool alreadyExists = false;

            // Copy the selections from the loaded document directory to the active document dictionary.
            foreach (string documentName in loadedDocumentDictionary.Keys)
            {
                Rennetor.CadInterface.Selections.SelectionsDictionary selectionList = loadedDocumentDictionary[documentName];

                foreach (string aSelectionName in selectionList.Keys)
                {
                    // previousEntityType is the type code of the first entity already stored under
                    // this name in the active document. It is UNKNOWN when the name is new or its
                    // list is empty.
                    int previousEntityType = SelectionEntityObject.UNKNOWN;
                    if (newDocumentDictionary.ContainsKey(activeDocumentName) && newDocumentDictionary[activeDocumentName].ContainsKey(aSelectionName) && newDocumentDictionary[activeDocumentName][aSelectionName].Count > 0)
                    {
                        previousEntityType = newDocumentDictionary[activeDocumentName][aSelectionName][0].SelectionEntityType;
                    }

                    // selectionName is set once per loaded selection, not per entity, so a suffix
                    // added below stays on for the later entities of the same selection.
                    string selectionName = aSelectionName;
                    foreach (SelectionEntityObject seo in selectionList[aSelectionName])
                    {
                        // A missing type code is filled in from the live entity: its COM Type
                        // property is read through reflection and mapped by Utils.GetEntityType.
                        if (seo.SelectionEntityType == SelectionEntityObject.UNKNOWN && seo.entity != null)
                        {
                            seo.SelectionEntityType = Utils.GetEntityType((Inventor.ObjectTypeEnum)seo.entity.GetType().InvokeMember("Type", System.Reflection.BindingFlags.GetProperty, null, seo.entity, null), seo.entity);
                        }
                        // When the existing name holds entities of another type, the loaded entity
                        // goes to a name with a type suffix. For example, faces stored under Inlet
                        // plus a loaded edge give Inlet.edge. previousEntityType then takes the
                        // new type.
                        if (previousEntityType != SelectionEntityObject.UNKNOWN && previousEntityType != seo.SelectionEntityType)
                        {
                            previousEntityType = seo.SelectionEntityType;
                            string entityType = string.Empty;
                            switch (seo.SelectionEntityType)
                            {
                                case SelectionEntityObject.FACE:
                                    entityType = "face";
                                    break;
                                case SelectionEntityObject.EDGE:
                                    entityType = "edge";
                                    break;
                                case SelectionEntityObject.VERTEX:
                                    entityType = "vertex";
                                    break;
                                case SelectionEntityObject.BODY:
                                    entityType = "body";
                                    break;
                                case SelectionEntityObject.COMPONENT:
                                    entityType = "component";
                                    break;
                                case SelectionEntityObject.OBJECT:
                                    entityType = "object";
                                    break;
                                default:
                                    entityType = "unknown";
                                    break;
                            }
                            selectionName = selectionName + "." + entityType;
                        }
                        // When the target name already exists, each stored entity is compared with
                        // the loaded one. The result decides between appending the loaded entity
                        // and updating the stored copy.
                        if (newDocumentDictionary.ContainsKey(activeDocumentName) == true && newDocumentDictionary[activeDocumentName].ContainsKey(selectionName))
                        {
                            // Check if the selections are the same.

                            foreach (SelectionEntityObject selectionEO in newDocumentDictionary[activeDocumentName][selectionName])
                            {
                                // Entities loaded from a component as OBJECT are matched by
                                // DocumentGuid instead of by entity.
                                if (selectionEO.isLoadedFromComponent == true && selectionEO.SelectionEntityType == SelectionEntityObject.OBJECT)
                                {
                                    if (selectionEO.DocumentGuid == seo.DocumentGuid)
                                    {
                                        alreadyExists = true;
                                    }
                                }
                                else
                                {
                                    // Other entities are compared by their COM Type first. When
                                    // seo.entity is null, its type stays at the enum default.
                                    Inventor.ObjectTypeEnum selectionType = (ObjectTypeEnum)selectionEO.entity.GetType().InvokeMember("Type", System.Reflection.BindingFlags.GetProperty, null, selectionEO.entity, null);
                                    Inventor.ObjectTypeEnum loadedSelectionType = default(ObjectTypeEnum);
                                    if (seo.entity != null)
                                    {
                                        loadedSelectionType = (ObjectTypeEnum)seo.entity.GetType().InvokeMember("Type", System.Reflection.BindingFlags.GetProperty, null, seo.entity, null);
                                    }
                                    // Entities of different COM types never match, so the loop
                                    // moves on without touching alreadyExists.
                                    if (selectionType == loadedSelectionType)
                                    {
                                        // Each listed type casts both entities and compares them
                                        // with !=, a reference comparison for these interface
                                        // types. continue here moves to the next stored entity,
                                        // not merely out of the switch.
                                        switch (selectionType)
                                        {
                                            case Inventor.ObjectTypeEnum.kFaceObject:
                                                if (((Face)selectionEO.entity) != ((Face)seo.entity))
                                                {
                                                    continue;
                                                }
                                                alreadyExists = true;
                                                continue;
                                            case Inventor.ObjectTypeEnum.kFaceProxyObject:
                                                if (((FaceProxy)seo.entity) != ((FaceProxy)selectionEO.entity))
                                                {
                                                    continue;
                                                }
                                                alreadyExists = true;
                                                continue;
                                            case Inventor.ObjectTypeEnum.kEdgeObject:
                                                if (((Edge)seo.entity) != ((Edge)selectionEO.entity))
                                                {
                                                    continue;
                                                }
                                                alreadyExists = true;
                                                continue;
                                            case Inventor.ObjectTypeEnum.kEdgeProxyObject:
                                                if (((EdgeProxy)seo.entity) != ((EdgeProxy)selectionEO.entity))
                                                {
                                                    continue;
                                                }
                                                alreadyExists = true;
                                                continue;
                                            case Inventor.ObjectTypeEnum.kVertexObject:
                                                if (((Vertex)seo.entity) != ((Vertex)selectionEO.entity))
                                                {
                                                    continue;
                                                }
                                                alreadyExists = true;
                                                continue;
                                            case Inventor.ObjectTypeEnum.kVertexProxyObject:
                                                if (((VertexProxy)seo.entity) != ((VertexProxy)selectionEO.entity))
                                                {
                                                    continue;
                                                }
                                                alreadyExists = true;
                                                continue;
                                            case Inventor.ObjectTypeEnum.kPartFeatureObject:
                                                if (((PartFeature)seo.entity) != ((PartFeature)selectionEO.entity))
                                                {
                                                    continue;
                                                }
                                                alreadyExists = true;
                                                continue;
                                            case Inventor.ObjectTypeEnum.kSurfaceBodyObject:
                                                if (((SurfaceBody)seo.entity) != ((SurfaceBody)selectionEO.entity))
                                                {
                                                    continue;
                                                }
                                                alreadyExists = true;
                                                continue;
                                            case Inventor.ObjectTypeEnum.kSurfaceBodyProxyObject:
                                                if (((SurfaceBodyProxy)seo.entity) != ((SurfaceBodyProxy)selectionEO.entity))
                                                {
                                                    continue;
                                                }
                                                alreadyExists = true;
                                                continue;
                                            case Inventor.ObjectTypeEnum.kComponentOccurrenceObject:
                                                if (((ComponentOccurrence)seo.entity) != ((ComponentOccurrence)selectionEO.entity))
                                                {
                                                    continue;
                                                }
                                                alreadyExists = true;
                                                continue;
                                            case Inventor.ObjectTypeEnum.kComponentOccurrenceProxyObject:
                                                if (((ComponentOccurrenceProxy)seo.entity) != ((ComponentOccurrenceProxy)selectionEO.entity))
                                                {
                                                    continue;
                                                }
                                                alreadyExists = true;
                                                continue;
                                            case Inventor.ObjectTypeEnum.kAssemblyComponentDefinitionObject:
                                                if (((AssemblyComponentDefinition)seo.entity) != ((AssemblyComponentDefinition)selectionEO.entity))
                                                {
                                                    continue;
                                                }
                                                alreadyExists = true;
                                                continue;
                                            case Inventor.ObjectTypeEnum.kPartComponentDefinitionObject:
                                                if (((PartComponentDefinition)seo.entity) != ((PartComponentDefinition)selectionEO.entity))
                                                {
                                                    continue;
                                                }
                                                alreadyExists = true;
                                                continue;
                                        }
                                        // Types not listed in the switch are compared after
                                        // casting both entities to PartFeature.
                                        if (((PartFeature)seo.entity) != ((PartFeature)selectionEO.entity))
                                        {
                                            continue;
                                        }
                                        alreadyExists = true;
                                    }
                                }
                            }

                            // An unmatched entity is appended under the final, possibly suffixed,
                            // name, which is also recorded in its loadedSelectionName.
                            if (alreadyExists == false)
                            {
                                if (seo.isLoadedFromComponent == true)
                                {
                                    seo.loadedSelectionName = selectionName;
                                }
                                seo.loadedSelectionName = selectionName;
                                newDocumentDictionary.Add(activeDocumentName, selectionName, seo);
                            }
                            else // update all empty entities with the same name which will be in the end of the list
                            {
                                // After a match, stored entities are updated only when the first
                                // one under the name has an empty EntityId. Each stored entity
                                // whose entity equals the loaded one then takes over the loaded
                                // ids, GUID, type, component data and transient key.
                                if (newDocumentDictionary[activeDocumentName][selectionName][0].EntityId.Length == 0)
                                {
                                    foreach (SelectionEntityObject selectionEO in newDocumentDictionary[activeDocumentName][selectionName])
                                    {
                                        // == on these object-typed fields is a reference
                                        // comparison, so only the very same entity object is
                                        // updated.
                                        if (selectionEO.entity == seo.entity)
                                        {
                                            selectionEO.EntityId = seo.EntityId;
                                            selectionEO.ContextData = seo.ContextData;
                                            selectionEO.DocumentGuid = seo.DocumentGuid;
                                            selectionEO.componentDocument = seo.componentDocument;
                                            selectionEO.isLoadedFromComponent = seo.isLoadedFromComponent;
                                            selectionEO.SelectionEntityType = seo.SelectionEntityType;
                                            selectionEO.transientKey = seo.transientKey;
                                            if (selectionEO.isLoadedFromComponent == true)
                                            {
                                                selectionEO.loadedSelectionName = selectionName;
                                            }
                                        }
                                    }
                                }

                                // Reset so that the next loaded entity starts unmatched.
                                alreadyExists = false;
                            }
                        }
                        else
                        {
                            // A name not yet present in the active document is created with this
                            // entity as its first member. loadedSelectionName is recorded only for
                            // entities loaded from a component.
                            if (seo.isLoadedFromComponent == true)
                            {
                                seo.loadedSelectionName = selectionName;
                            }
                            newDocumentDictionary.Add(activeDocumentName, selectionName, seo);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Test the integrity of the dloaded selections.
        /// </summary>
        /// <param name="documentDictionary">The document dictionary containing selections.</param>
        /// <param name="documentName">Active document name.</param>
        /// <returns>Indicator if succeeded.</returns>
        public bool TestIntegrityOfActiveDocumentSelections(Rennetor.CadInterface.Selections.DocumentDictionary documentDictionary, string documentName)
        {
            // Returns false at the first entity whose live Inventor object cannot be read, and
            // true when all of them pass.
            ObjectTypeEnum selectionObjType;

            // Every selection under documentName, and every entity in each selection, is visited.
            foreach (string selKey in documentDictionary[documentName].Keys)
            {
                // Get all selection entites in the current document
                foreach (SelectionEntityObject seo in documentDictionary[documentName][selKey])
                {
                    // Only component OBJECT entries skip the probes, matching how the merge
                    // compares them by DocumentGuid.
                    if (seo.isLoadedFromComponent != true || seo.SelectionEntityType != SelectionEntityObject.OBJECT)
                    {
                        // Reading the COM Type through reflection is the first probe. A null
                        // entity also fails here, because GetType on null throws inside the try.
                        try { selectionObjType = (ObjectTypeEnum)seo.entity.GetType().InvokeMember("Type", System.Reflection.BindingFlags.GetProperty, null, seo.entity, null); }
                        catch (Exception) { return false; }

                        // Each listed type gets a second probe, a property read whose value is
                        // discarded. Types not listed pass after the Type read alone.
                        switch (selectionObjType)
                        {
                            case ObjectTypeEnum.kFaceObject:
                                try { int dummy = ((Face)seo.entity).TransientKey; }
                                catch (Exception) { return false; }
                                break;
                            case ObjectTypeEnum.kFaceProxyObject:
                                try { int dummy = ((FaceProxy)seo.entity).TransientKey; }
                                catch (Exception) { return false; }
                                break;
                            case ObjectTypeEnum.kEdgeObject:
                                try { int dummy = ((Edge)seo.entity).TransientKey; }
                                catch (Exception) { return false; }
                                break;
                            case ObjectTypeEnum.kEdgeProxyObject:
                                try { int dummy = ((EdgeProxy)seo.entity).TransientKey; }
                                catch (Exception) { return false; }
                                break;
                            case ObjectTypeEnum.kVertexObject:
                                try { int dummy = ((Vertex)seo.entity).TransientKey; }
                                catch (Exception) { return false; }
                                break;
                            case ObjectTypeEnum.kVertexProxyObject:
                                try { int dummy = ((VertexProxy)seo.entity).TransientKey; }
                                catch (Exception) { return false; }
                                break;
                            // Assembly definitions are probed through both SurfaceBodies and the
                            // occurrence count; part definitions and occurrences are probed
                            // through SurfaceBodies only.
                            case ObjectTypeEnum.kAssemblyComponentDefinitionObject:
                                try
                                {
                                    SurfaceBodies surfaceBodies = ((AssemblyComponentDefinition)seo.entity).SurfaceBodies;
                                    int dummy = ((AssemblyComponentDefinition)seo.entity).Occurrences.Count;
                                }
                                catch (Exception) { return false; }
                                break;
                            case ObjectTypeEnum.kPartComponentDefinitionObject:
                                try
                                {
                                    SurfaceBodies surfaceBodies = ((PartComponentDefinition)seo.entity).SurfaceBodies;
                                }
                                catch (Exception) { return false; }
                                break;
                            case ObjectTypeEnum.kComponentOccurrenceObject:
                                try
                                {
                                    SurfaceBodies surfaceBodies = ((ComponentOccurrence)seo.entity).SurfaceBodies;
                                }
                                catch (Exception) { return false; }
                                break;
                            case ObjectTypeEnum.kComponentOccurrenceProxyObject:
                                try
                                {
                                    SurfaceBodies surfaceBodies = ((ComponentOccurrenceProxy)seo.entity).SurfaceBodies;
                                }
                                catch (Exception) { return false; }
                                break;

                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Copies one document dictionary to another.
        /// </summary>
        /// <param name="source">The source dictionary containing the selections.</param>
        /// <param name="target">The target dictionary where the selections will be cloned.</param>
        /// <param name="documentName">Name of the document the selections refer to.</param>
        public void CopyDocumentDictionary(Rennetor.CadInterface.Selections.DocumentDictionary source, Rennetor.CadInterface.Selections.DocumentDictionary target, string documentName)
        {
            // Copies only documentName's selections. A source without that name leaves target
            // unchanged.
            if (source.ContainsKey(documentName))
            {
                SelectionsDictionary selList = source[documentName];

                if (selList.Keys.Count > 0)
                {
                    foreach (string selName in selList.Keys)
                    {
                        if (selList[selName].Count > 0)
                        {
                            foreach (SelectionEntityObject seo in selList[selName])
                            {
                                // Each entity becomes a new SelectionEntityObject, but its fields
                                // are assigned by reference, so entity objects and the EntityId
                                // and ContextData arrays are shared with the source.
                                target.Add(documentName, selName, new SelectionEntityObject()
                                                                    {
                                                                        entity = seo.entity,
                                                                        EntityId = seo.EntityId,
                                                                        ContextData = seo.ContextData,
                                                                        DocumentGuid = seo.DocumentGuid,
                                                                        transientKey = seo.transientKey,
                                                                        SelectionEntityType = seo.SelectionEntityType,
                                                                        isLoadedFromComponent = seo.isLoadedFromComponent,
                                                                        componentDocument = seo.componentDocument,
                                                                        loadedSelectionName = seo.loadedSelectionName,
                                                                    });
                            }
                        }
                        else
                        {
                            // A selection with no entities is kept in target as an empty named
                            // selection.
                            target.Add(documentName, selName);
                        }

                        // The two flags are copied on every iteration, and each assignment writes
                        // the same values.
                        target[documentName].GenerateMaterialSelections = source[documentName].GenerateMaterialSelections;
                        target[documentName].SaveSelectionListInInvFile = source[documentName].SaveSelectionListInInvFile;
                    }
                }
                else
                {
                    // An empty source selection list still creates an entry for documentName in
                    // target, carrying the two flags.
                    target.Add(documentName, new SelectionsDictionary());
                    target[documentName].GenerateMaterialSelections = source[documentName].GenerateMaterialSelections;
                    target[documentName].SaveSelectionListInInvFile = source[documentName].SaveSelectionListInInvFile;
                }
            }
        }

        #endregion
    }
}
