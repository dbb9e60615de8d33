/*
 * Converts Inventor selections to and from a stored form and keeps stored selection sets in step
 * with the model. GetSelectionObjectReferenceKey turns a selected entity into a reference key plus
 * a saved key context, or into a document InternalName for component definitions. The rebinding
 * methods feed those arrays back to a ReferenceKeyManager to recover live entities, making new
 * keys as they go. InitializeSelectionName builds the dotted names that key entries inside a
 * document's selection sets, and RetrieveDocumentDictionaryFromFile merges the sets saved in an
 * assembly and in its component files under one root name. Component entries carry their own
 * componentDocument, and their keys are loaded and bound through that document's
 * ReferenceKeyManager rather than the root one.
 */
using Inventor;
using System.Collections.Generic;
using System;
using System.Linq;
using System.IO;
using System.Reflection;

namespace Rennetor.CadInterface.Selections
{
    /// <summary>
    /// Helper class for Selection related functions
    /// </summary>
    public class Utils
    {

        /// <summary>
        /// Get Inventor selection object reference key
        /// </summary>
        /// <param name="entityObject">Selected Inventor Enitity</param>
        /// <param name="referenceKeyManager">Reference Key Manager</param>
        /// <param name="contextData">Context Array</param>
        /// <param name="documentGuid">Set the Document Glob ID for those Objects which doesnt required Reference key</param>
        /// <returns></returns>
        public static byte[] GetSelectionObjectReferenceKey(object entityObject, Inventor.ReferenceKeyManager referenceKeyManager, out  byte[] contextData, out string documentGuid)
        {
            // Type is read late-bound through reflection, so any COM entity exposing a Type
            // property can be classified. This read sits outside every try block, so an object
            // without such a property makes InvokeMember throw to the caller instead of yielding
            // empty arrays.
            ObjectTypeEnum objType = (ObjectTypeEnum)entityObject.GetType().InvokeMember("Type",
                                                BindingFlags.GetProperty, null, entityObject, null);
            // documentGuid is filled only for component definitions; every other path returns it
            // empty. GetSelectionObjectFromReferenceKey later tests the stored DocumentGuid length
            // to choose its key-less restore path.
            documentGuid = "";

            // Features are caught by an interface test before the switch, so any PartFeature takes
            // this branch whatever its Type value, and the switch below only sees entities that
            // are not features.
            if (entityObject is PartFeature)
            {
                // Both arrays start empty so that if GetReferenceKey or SaveContextToArray throws,
                // the caller still gets non-null arrays. A zero-length contextData is what the
                // rebinding methods read as an entry with nothing to bind.
                byte[] key = new byte[0];
                contextData = new byte[0];
                // A new key context is opened on every call, and the key produced next is only
                // meaningful together with this context, so both are handed back as a pair and
                // must be stored together.
                int context = referenceKeyManager.CreateKeyContext();
                try
                {

                    ((PartFeature)entityObject).GetReferenceKey(ref key, context);
                    // The context is serialized after the key has been generated so the saved
                    // array covers that key. If only this call fails, the key is non-empty while
                    // contextData stays empty, and the rebinding methods then skip binding for
                    // this entry because they test the context length.
                    referenceKeyManager.SaveContextToArray(context, ref contextData);
                }
                catch (Exception ex)
                {
                    // Debug info.
                    System.Diagnostics.Debug.WriteLine(ex.ToString());
                }

                // When GetReferenceKey fails, the key returned is still the empty array made
                // above.
                return key;
            }
            else
            {
                // Each supported type below repeats the same steps on its own cast: create a
                // context, get the key, save the context. The surrounding try makes a failing cast
                // or key call log and return empty arrays.
                switch (objType)
                {
                    // A native face is keyed against the document that owns it.
                    case ObjectTypeEnum.kFaceObject:
                        {
                            byte[] key = new byte[0];
                            contextData = new byte[0];
                            int context = referenceKeyManager.CreateKeyContext();
                            try
                            {

                                ((Face)entityObject).GetReferenceKey(ref key, context);
                                referenceKeyManager.SaveContextToArray(context, ref contextData);
                            }
                            catch (Exception ex)
                            {
                                // Debug info.
                                System.Diagnostics.Debug.WriteLine(ex.ToString());
                            }

                            return key;
                        }
                    // Proxy entities are reached through an occurrence, so their key and context
                    // describe the entity as seen from the assembly, not from the part file that
                    // holds the native entity.
                    case ObjectTypeEnum.kFaceProxyObject:
                        {
                            byte[] key = new byte[0];
                            contextData = new byte[0];
                            int context = referenceKeyManager.CreateKeyContext();
                            try
                            {

                                ((FaceProxy)entityObject).GetReferenceKey(ref key, context);
                                referenceKeyManager.SaveContextToArray(context, ref contextData);
                            }
                            catch (Exception ex)
                            {
                                // Debug info.
                                System.Diagnostics.Debug.WriteLine(ex.ToString());
                            }

                            return key;
                        }
                    case ObjectTypeEnum.kEdgeObject:
                        {
                            byte[] key = new byte[0];
                            contextData = new byte[0];
                            int context = referenceKeyManager.CreateKeyContext();
                            try
                            {

                                ((Edge)entityObject).GetReferenceKey(ref key, context);
                                referenceKeyManager.SaveContextToArray(context, ref contextData);
                            }
                            catch (Exception ex)
                            {
                                // Debug info.
                                System.Diagnostics.Debug.WriteLine(ex.ToString());
                            }

                            return key;
                        }
                    case ObjectTypeEnum.kEdgeProxyObject:
                        {
                            byte[] key = new byte[0];
                            contextData = new byte[0];
                            int context = referenceKeyManager.CreateKeyContext();
                            try
                            {

                                ((EdgeProxy)entityObject).GetReferenceKey(ref key, context);
                                referenceKeyManager.SaveContextToArray(context, ref contextData);
                            }
                            catch (Exception ex)
                            {
                                // Debug info.
                                System.Diagnostics.Debug.WriteLine(ex.ToString());
                            }

                            return key;
                        }
                    // Vertices follow the same pattern as faces and edges; a vertex and its proxy
                    // give keys in different documents' terms.
                    case ObjectTypeEnum.kVertexObject:
                        {
                            byte[] key = new byte[0];
                            contextData = new byte[0];
                            int context = referenceKeyManager.CreateKeyContext();
                            try
                            {
                                ((Vertex)entityObject).GetReferenceKey(ref key, context);
                                referenceKeyManager.SaveContextToArray(context, ref contextData);
                            }
                            catch (Exception ex)
                            {
                                // Debug info.
                                System.Diagnostics.Debug.WriteLine(ex.ToString());
                            }
                            return key;
                        }
                    case ObjectTypeEnum.kVertexProxyObject:
                        {
                            byte[] key = new byte[0];
                            contextData = new byte[0];
                            int context = referenceKeyManager.CreateKeyContext();
                            try
                            {
                                ((VertexProxy)entityObject).GetReferenceKey(ref key, context);
                                referenceKeyManager.SaveContextToArray(context, ref contextData);
                            }
                            catch (Exception ex)
                            {
                                // Debug info.
                                System.Diagnostics.Debug.WriteLine(ex.ToString());
                            }
                            return key;
                        }
                    // Whole bodies are keyed like topology, so a body selection can be restored
                    // from one key and context.
                    case ObjectTypeEnum.kSurfaceBodyObject:
                        {
                            byte[] key = new byte[0];
                            contextData = new byte[0];
                            int context = referenceKeyManager.CreateKeyContext();
                            try
                            {
                                ((SurfaceBody)entityObject).GetReferenceKey(ref key, context);
                                referenceKeyManager.SaveContextToArray(context, ref contextData);
                            }
                            catch (Exception ex)
                            {
                                // Debug info.
                                System.Diagnostics.Debug.WriteLine(ex.ToString());
                            }
                            return key;
                        }
                    case ObjectTypeEnum.kSurfaceBodyProxyObject:
                        {
                            byte[] key = new byte[0];
                            contextData = new byte[0];
                            int context = referenceKeyManager.CreateKeyContext();
                            try
                            {
                                ((SurfaceBodyProxy)entityObject).GetReferenceKey(ref key, context);
                                referenceKeyManager.SaveContextToArray(context, ref contextData);
                            }
                            catch (Exception ex)
                            {
                                // Debug info.
                                System.Diagnostics.Debug.WriteLine(ex.ToString());
                            }
                            return key;
                        }
                    // Occurrences are keyed too, so component selections can be bound again
                    // through the reference key manager.
                    case ObjectTypeEnum.kComponentOccurrenceObject:
                        {
                            byte[] key = new byte[0];
                            contextData = new byte[0];
                            int context = referenceKeyManager.CreateKeyContext();
                            try
                            {
                                ((ComponentOccurrence)entityObject).GetReferenceKey(ref key, context);
                                referenceKeyManager.SaveContextToArray(context, ref contextData);
                            }
                            catch (Exception ex)
                            {
                                // Debug info.
                                System.Diagnostics.Debug.WriteLine(ex.ToString());
                            }
                            return key;
                        }
                    case ObjectTypeEnum.kComponentOccurrenceProxyObject:
                        {
                            byte[] key = new byte[0];
                            contextData = new byte[0];
                            int context = referenceKeyManager.CreateKeyContext();
                            try
                            {
                                ((ComponentOccurrenceProxy)entityObject).GetReferenceKey(ref key, context);
                                referenceKeyManager.SaveContextToArray(context, ref contextData);
                            }
                            catch (Exception ex)
                            {
                                // Debug info.
                                System.Diagnostics.Debug.WriteLine(ex.ToString());
                            }
                            return key;
                        }
                    // Component definitions are not keyed: key and contextData stay empty and only
                    // the owning document's InternalName is recorded.
                    // GetSelectionObjectFromReferenceKey later compares it with the active
                    // document's InternalName to restore the definition.
                    case ObjectTypeEnum.kPartComponentDefinitionObject:
                        {
                            byte[] key = new byte[0];
                            contextData = new byte[0];
                            int context = referenceKeyManager.CreateKeyContext();
                            try
                            {
                                // The as cast gives null for an unexpected object; reading
                                // Document from it then throws, the exception is caught, and
                                // documentGuid stays empty.
                                PartComponentDefinition tempPartCompDef = entityObject as PartComponentDefinition;
                                var assemblyDoc = (PartDocument)tempPartCompDef.Document;
                                documentGuid = assemblyDoc.InternalName;
                            }
                            catch (Exception ex)
                            {
                                // Debug info.
                                System.Diagnostics.Debug.WriteLine(ex.ToString());
                            }
                            return key;
                        }
                    // Same as the part case, but the owning document is cast to AssemblyDocument;
                    // in both cases the returned key is the empty array.
                    case ObjectTypeEnum.kAssemblyComponentDefinitionObject:
                        {
                            byte[] key = new byte[0];
                            contextData = new byte[0];
                            int context = referenceKeyManager.CreateKeyContext();
                            try
                            {
                                AssemblyComponentDefinition tempAssemblyCompDef = entityObject as AssemblyComponentDefinition;
                                var assemblyDoc = (AssemblyDocument)tempAssemblyCompDef.Document;
                                documentGuid = assemblyDoc.InternalName;
                            }
                            catch (Exception ex)
                            {
                                // Debug info.
                                System.Diagnostics.Debug.WriteLine(ex.ToString());
                            }

                            return key;
                        }
                    // Any other type returns an empty key, empty context and empty guid. Such an
                    // entry has nothing to rebind, and GetSelectionObjectFromReferenceKey queues
                    // it for removal when its entity is also null.
                    default:
                        {
                            contextData = new byte[0];
                            return new byte[0];
                        }
                }
            }
        }

        /// <summary>
        /// get the Inventor Selection bbject object from reference key & context key
        /// </summary>
        /// <param name="selectionsDictionary"></param>
        /// <param name="referenceKeyManager"></param>
        /// <param name="componentDocument"></param>
        /// <param name="isLoadedFromComponent"></param>
        public static void GetSelectionObjectFromReferenceKey(SelectionsDictionary selectionsDictionary, Inventor.ReferenceKeyManager referenceKeyManager, object componentDocument = null, bool isLoadedFromComponent = false)
        {
            // Entries that cannot be restored are gathered here and removed after the inner loop,
            // so the collection being enumerated is not changed mid-loop.
            List<SelectionEntityObject> objectForDeletion = new List<SelectionEntityObject>();
            // The caller's manager is kept here because the referenceKeyManager parameter is
            // reassigned per entry when a component document applies.
            Inventor.ReferenceKeyManager rootKeyManager = referenceKeyManager;
            //  loop through all save selection list
            foreach (string selectionName in selectionsDictionary.Keys)
            {
                //     loop through each selection object defination from saved list
                foreach (SelectionEntityObject entityObjectInDictionary in selectionsDictionary[selectionName])
                {
                    // Get the context for this reference key, this allows a specific
                    // instance to be reconstructed.
                    byte[] contextData = entityObjectInDictionary.ContextData;
                    //  ge the inventor Selection object from dictionary if not already populated
                    object objInDictionary = null;
                    object context = null;

                    referenceKeyManager = rootKeyManager;
                    // Component handling applies when either the whole call or this entry is
                    // flagged as loaded from a component, but only if a component document was
                    // passed; otherwise the entry is bound with the root manager.
                    if (isLoadedFromComponent || entityObjectInDictionary.isLoadedFromComponent)
                    {
                        if (componentDocument != null)
                        {
                            // An entry already tied to a different component file, compared by
                            // DisplayName, is skipped entirely, so it keeps its current entity and
                            // is never queued for deletion in this pass.
                            if (entityObjectInDictionary.componentDocument != null && ((Document)entityObjectInDictionary.componentDocument).DisplayName != ((Document)componentDocument).DisplayName)
                            {
                                continue;
                            }
                            // Flagging the entry here means later calls treat it as a component
                            // entry even when they pass isLoadedFromComponent as false.
                            entityObjectInDictionary.isLoadedFromComponent = true;
                            // The manager is swapped for this entry only; the next entry starts
                            // from the root manager again.
                            referenceKeyManager = ((Document)componentDocument).ReferenceKeyManager;
                        }
                    }


                    // Load the context. In this scenario, contextData will be a
                    // saved data context as a byte array which was returned from
                    // a Save operation on a ReferenceKeyManager.  So long as the
                    // key is still valid, we will get the same entity object as
                    // the output.
                    if (contextData.Count() != 0)
                    {
                        // Loading and binding share one try, so a stale or unreadable key leaves
                        // objInDictionary null instead of ending the loop over the remaining
                        // entries.
                        try
                        {
                            int convertContext = referenceKeyManager.LoadContextFromArray(ref contextData);
                            byte[] key = entityObjectInDictionary.EntityId;
                            
                            // BindKeyToObject resolves the stored key within the context just
                            // loaded and returns the live entity.
                            objInDictionary = referenceKeyManager.BindKeyToObject(ref key, convertContext, out context);
                        }
                        catch (Exception ex)
                        {
                            // Debug info.
                            System.Diagnostics.Debug.WriteLine(ex.ToString());
                            objInDictionary = null;
                        }

                        //  once object is extracted from the reference key and context back this object in saved object collection dictionary for future use
                        if (objInDictionary != null)
                        {
                            // Only a successful bind overwrites entity, so a failed bind keeps
                            // whatever entity the entry already held. Recording componentDocument
                            // lets the DisplayName check above recognise this entry on later
                            // calls.
                            entityObjectInDictionary.entity = objInDictionary;
                            if (componentDocument != null)
                                entityObjectInDictionary.componentDocument = componentDocument;
                        }
                    }
                    else if (entityObjectInDictionary.DocumentGuid.Length != 0)
                    {
                        // Key-less entries carry the InternalName of the document whose component
                        // definition was selected. They are restored only while that document is
                        // the active one; otherwise the entry is left as it is.
                        Application invApplication = referenceKeyManager.Application;
                        if (((Document)invApplication.ActiveDocument).InternalName == entityObjectInDictionary.DocumentGuid)
                        {
                            // The definition is taken from the active document itself, so the
                            // restored entity is that document's top-level PartComponentDefinition
                            // or AssemblyComponentDefinition.
                            if (invApplication.ActiveDocument is PartDocument)
                            {
                                PartComponentDefinition partCompDefinition = ((PartDocument)invApplication.ActiveDocument).ComponentDefinition;
                                entityObjectInDictionary.entity = partCompDefinition;
                            }
                            else if (invApplication.ActiveDocument is AssemblyDocument)
                            {
                                AssemblyComponentDefinition partCompDefinition = ((AssemblyDocument)invApplication.ActiveDocument).ComponentDefinition;
                                entityObjectInDictionary.entity = partCompDefinition;
                            }
                        }
                    }
                    else if (entityObjectInDictionary.entity == null && entityObjectInDictionary.DocumentGuid.Length == 0 && entityObjectInDictionary.ContextData.Length == 0)
                        objectForDeletion.Add(entityObjectInDictionary);

                }
                // Removal runs per selection name after its entries have been scanned. An entry
                // qualifies when it has no entity, no guid and no context, so nothing could ever
                // bind it again.
                foreach (SelectionEntityObject obj in objectForDeletion)
                {
                    selectionsDictionary.Remove(selectionName, obj);
                }
            }
        }

        /// <summary>
        /// Only the stored integer type is compared with the one GetEntityType derives for the new
        /// object; entity identities are not compared, so any face matches any stored face entry.
        /// </summary>
        public static bool CompareOutPutOfFeature(SelectionEntityObject entityObjectInDictionary, object newEntityObject, ObjectTypeEnum newEntityType)
        {
            if (entityObjectInDictionary.SelectionEntityType == GetEntityType(newEntityType, newEntityObject))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// initialize the selection name
        /// </summary>
        /// <param name="documentName"></param>
        /// <param name="selectSetObject"></param>
        /// <param name="documentDictionary"></param>
        /// <param name="m_InventorApplication"></param>
        /// <returns></returns>
        public static string InitializeSelectionName(string documentName, object selectSetObject, DocumentDictionary documentDictionary, Application m_InventorApplication)
        {
            // After the type checks, an empty selectionName means the object was none of face,
            // edge or vertex, and that decides between the numbered-name loop and the pattern
            // fallback below.
            string selectionName = "";
            // For features the name is built from the body of the feature's first face. Inventor
            // collections are 1-based, so allFaces[1] is the first face, and a feature with no
            // faces makes this indexer throw to the caller.
            if (selectSetObject is PartFeature)
            {
                Faces allFaces = ((PartFeature)selectSetObject).Faces;
                Face face = allFaces[1];
                SurfaceBody surface = face.SurfaceBody;
                // A proxy body means the feature was picked through an occurrence, so the
                // occurrence path is added to the name, and the same feature in different
                // instances gets different names.
                if (surface is SurfaceBodyProxy)
                {
                    SurfaceBodyProxy sparentBody = surface as SurfaceBodyProxy;
                    List<string> parentNames = new List<string>();
                    bool reachedTop = false;
                    // The proxy body's Parent is cast directly to ComponentOccurrence; its name
                    // becomes the second segment of the result.
                    ComponentOccurrence pOccurance = (ComponentOccurrence)sparentBody.Parent;
                    string name = pOccurance.Name;
                    // Walks ParentOccurrence upward until it is null, collecting names from the
                    // nearest parent to the top; the starting occurrence itself is not added to
                    // the list.
                    while (!reachedTop)
                    {
                        pOccurance = pOccurance.ParentOccurrence;
                        if (pOccurance != null)
                        {
                            parentNames.Add(pOccurance.Name);
                        }
                        else
                        {
                            reachedTop = true;
                        }
                    }
                    // Joins the collected parent names with dots. Example: feature Extrusion1 in
                    // occurrence Part1:1 inside SubAsm:1, with active document Top.iam, gives
                    // Extrusion1.Part1:1.SubAsm:1.Top.iam; with no parents lvlPropaName stays
                    // empty and two dots meet in the result.
                    string lvlPropaName = "";
                    foreach (String s in parentNames)
                    {
                        if (lvlPropaName != "")
                        {
                            lvlPropaName = lvlPropaName + "." + s;
                        }
                        else
                        {
                            lvlPropaName = s;
                        }
                    }

                    return ((PartFeature)selectSetObject).Name + "." + name + "." + lvlPropaName + "." + ((Document)m_InventorApplication.ActiveDocument).DisplayName;
                }

                else
                {
                    // A feature on a native body, as in a part document, is named by the feature
                    // name and the active document's display name only, for example
                    // Extrusion1.Part1.ipt.
                    return ((PartFeature)selectSetObject).Name + "." + ((Document)m_InventorApplication.ActiveDocument).DisplayName;
                }
            }
            else if (selectSetObject is SurfaceBodyProxy)
            {
                // Same upward walk as for features, starting at the occurrence that owns the proxy
                // body.
                List<string> parentNames = new List<string>();
                bool reachedTop = false;
                ComponentOccurrence pOccurance = (ComponentOccurrence)((SurfaceBodyProxy)selectSetObject).Parent;
                while (!reachedTop)
                {
                    pOccurance = pOccurance.ParentOccurrence;
                    if (pOccurance != null)
                    {
                        parentNames.Add(pOccurance.Name);
                    }
                    else
                    {
                        reachedTop = true;
                    }
                }
                string lvlPropaName = "";
                foreach (String s in parentNames)
                {
                    if (lvlPropaName != "")
                    {
                        lvlPropaName = lvlPropaName + "." + s;
                    }
                    else
                    {
                        lvlPropaName = s;
                    }
                }
                // The name is made of body name, owning occurrence, its ancestor chain and active
                // document, for example Solid1.Part1:1.SubAsm:1.Top.iam.
                if (((SurfaceBodyProxy)selectSetObject).Parent is ComponentOccurrence)
                {
                    return string.Format("{0}.{1}.{2}.{3}", ((SurfaceBodyProxy)selectSetObject).Name, ((ComponentOccurrence)((SurfaceBodyProxy)selectSetObject).Parent).Name, lvlPropaName, ((Document)m_InventorApplication.ActiveDocument).DisplayName);
                }
            }
            else if (selectSetObject is ComponentOccurrence)
            {
                // For an occurrence the walk starts at the occurrence itself, so lvlPropaName
                // holds only its ancestors.
                List<string> parentNames = new List<string>();
                bool reachedTop = false;
                ComponentOccurrence pOccurance = (ComponentOccurrence)selectSetObject;
                while (!reachedTop)
                {
                    pOccurance = pOccurance.ParentOccurrence;
                    if (pOccurance != null)
                    {
                        parentNames.Add(pOccurance.Name);
                    }
                    else
                    {
                        reachedTop = true;
                    }
                }
                string lvlPropaName = "";
                foreach (String s in parentNames)
                {
                    if (lvlPropaName != "")
                    {
                        lvlPropaName = lvlPropaName + "." + s;
                    }
                    else
                    {
                        lvlPropaName = s;
                    }
                }
                // Nested occurrences get occurrence name, ancestor path and document, for example
                // Part1:1.SubAsm:1.Top.iam; a top-level occurrence has no ancestors and takes the
                // shorter form below.
                if (lvlPropaName.Length > 0)
                {
                    return ((ComponentOccurrence)selectSetObject).Name + "." + lvlPropaName + "." + ((Document)m_InventorApplication.ActiveDocument).DisplayName;

                }
                else
                {
                    // A top-level occurrence with an empty name whose definition is a
                    // WeldsComponentDefinition is named Welds instead, giving Welds.Top.iam.
                    if (((ComponentOccurrence)selectSetObject).Name == "" && ((ComponentOccurrence)selectSetObject).Definition is WeldsComponentDefinition)
                    {
                        return "Welds" + "." + ((Document)m_InventorApplication.ActiveDocument).DisplayName;
                    }
                    return ((ComponentOccurrence)selectSetObject).Name + "." + ((Document)m_InventorApplication.ActiveDocument).DisplayName;
                }
            }
            else if (selectSetObject is SurfaceBody)
            {
                // Native bodies use only the body name and the document's display name.
                return ((SurfaceBody)selectSetObject).Name + "." + ((Document)m_InventorApplication.ActiveDocument).DisplayName;
            }
            else
            {
                // Faces, edges and vertices get a generic base name here, which the numbering loop
                // below makes unique within the document.
                if (selectSetObject is Face)
                {
                    selectionName = "FaceSelection";
                }
                else if (selectSetObject is Edge)
                {
                    selectionName = "EdgeSelection";
                }
                else if (selectSetObject is Vertex)
                {
                    selectionName = "VertexSelection";
                }

            }
            if (selectionName.Length != 0)
            {
                // The counter starts at 1 and rises until the full name is absent from this
                // document's sets. Example: with FaceSelection1.Top.iam and FaceSelection2.Top.iam
                // present, the result is FaceSelection3.Top.iam; when documentName has no entry
                // yet, 1 is taken at once.
                int counter = 1;
                bool status = true;
                while (status)
                {
                    if (documentDictionary.ContainsKey(documentName))
                    {
                        // The lookup builds the same form that is returned: base name, counter, a
                        // dot and the display name, so the test matches stored keys exactly.
                        if (!documentDictionary[documentName].ContainsKey(selectionName + counter + "." + ((Document)m_InventorApplication.ActiveDocument).DisplayName))
                        {
                            selectionName = selectionName + counter;
                            status = false;
                        }
                        else
                        {
                            counter++;
                        }

                    }
                    else
                    {
                        selectionName = selectionName + counter;
                        status = false;
                    }

                }
                return selectionName + "." + ((Document)m_InventorApplication.ActiveDocument).DisplayName;
            }

            else
            {
                // Objects reaching here are not face, edge or vertex and were not named above;
                // patterns and pattern elements use their own names.
                if (selectSetObject is OccurrencePattern)
                {
                    return ((OccurrencePattern)selectSetObject).Name + "." + ((Document)m_InventorApplication.ActiveDocument).DisplayName;
                }
                else if (selectSetObject is OccurrencePatternElement)
                {
                    return ((OccurrencePatternElement)selectSetObject).Name + "." + ((Document)m_InventorApplication.ActiveDocument).DisplayName;
                }
            }
            // Every type not handled above is named by the active document's display name alone,
            // so two such selections in one document get the same name.
            return ((Document)m_InventorApplication.ActiveDocument).DisplayName;
        }

        /// <summary>
        /// Get the inventor document name
        /// </summary>
        /// <param name="application"></param>
        /// <returns></returns>
        public static string GetDocumentName(Inventor.Application application)
        {
            // FullDocumentName is preferred, and InternalName is used only when it is null; a
            // failure while reading InternalName yields an empty string. An empty FullDocumentName
            // is not null and is returned as it is.
            if (((Document)application.ActiveDocument).FullDocumentName != null)
            {
                return ((Document)application.ActiveDocument).FullDocumentName;
            }
            else
            {
                string documentName = "";
                try
                {
                    documentName = ((Document)application.ActiveDocument).InternalName;
                }
                catch (Exception ex)
                {
                    // Debug info.
                    System.Diagnostics.Debug.WriteLine(ex.ToString());
                }

                return documentName;
            }
        }

        /// <summary>
        /// Get the inventor document name
        /// </summary>
        /// <param name="document"></param>
        /// <returns></returns>
        public static string GetDocumentName(Inventor.Document document)
        {
            // Same rule as the application overload, applied to a given document instead of the
            // active one; RetrieveDocumentDictionaryFromFile uses this form to key the root's
            // deserialized selections.
            if (document.FullDocumentName != null)
            {
                return document.FullDocumentName;
            }
            else
            {
                string documentName = "";
                try
                {
                    documentName = document.InternalName;
                }
                catch (Exception ex)
                {
                    // Debug info.
                    System.Diagnostics.Debug.WriteLine(ex.ToString());
                }

                return documentName;
            }
        }

        /// <summary>
        /// Retrieve the Associative Attribute associated data
        /// </summary>
        /// <param name="objType"></param>
        /// <param name="entityObject"></param>
        /// <returns></returns>
        public static int RetrieveOldAttributeAssocInfo(ObjectTypeEnum objType, object entityObject)
        {
            // -1 is the result for unsupported types and for entities with no attribute sets;
            // otherwise whatever AssocAttribTranslator.GetAttrib returns for the sets is passed
            // through unchanged.
            int associatedKey = -1;
            // Only faces, edges and vertices, native or proxy, are read; bodies, occurrences and
            // features always give -1.
            switch (objType)
            {
                case ObjectTypeEnum.kFaceObject:
                    {
                        if (((Face)entityObject).AttributeSets.Count != 0)
                        {
                            associatedKey = AssocAttribTranslator.GetAttrib(((Face)entityObject).AttributeSets);
                        }
                        break;
                    }
                case ObjectTypeEnum.kFaceProxyObject:
                    {
                        if (((FaceProxy)entityObject).AttributeSets.Count != 0)
                        {
                            associatedKey = AssocAttribTranslator.GetAttrib(((FaceProxy)entityObject).AttributeSets);
                        }
                        break;
                    }
                case ObjectTypeEnum.kEdgeObject:
                    {
                        if (((Edge)entityObject).AttributeSets.Count != 0)
                        {
                            associatedKey = AssocAttribTranslator.GetAttrib(((Edge)entityObject).AttributeSets);
                        }
                        break;
                    }
                case ObjectTypeEnum.kEdgeProxyObject:
                    {
                        if (((EdgeProxy)entityObject).AttributeSets.Count != 0)
                        {
                            associatedKey = AssocAttribTranslator.GetAttrib(((EdgeProxy)entityObject).AttributeSets);
                        }
                        break;
                    }
                case ObjectTypeEnum.kVertexObject:
                    {
                        if (((Vertex)entityObject).AttributeSets.Count != 0)
                        {
                            associatedKey = AssocAttribTranslator.GetAttrib(((Vertex)entityObject).AttributeSets);
                        }
                        break;
                    }
                case ObjectTypeEnum.kVertexProxyObject:
                    {
                        if (((VertexProxy)entityObject).AttributeSets.Count != 0)
                        {
                            associatedKey = AssocAttribTranslator.GetAttrib(((VertexProxy)entityObject).AttributeSets);
                        }
                        break;
                    }
                default:
                    {
                        associatedKey = -1;
                        break;
                    }
            }
            return associatedKey;
        }

        /// <summary>
        /// Returns the selections saved in a document and, for an assembly, also those saved in
        /// each referenced component file, merged under the root document's name.
        /// </summary>
        public static DocumentDictionary RetrieveDocumentDictionaryFromFile(Document document)
        {
            //read file content and get saved object
            Stream mstream = new MemoryStream();
            DocumentDictionary tempDict = null;
            SelectionHandler selectionHandler;
            // documentName keys the root's own selections and follows the same
            // FullDocumentName-then-InternalName rule as rootName below, so root and component
            // entries end up under one top-level key.
            String documentName = GetDocumentName(document);

            // A shared handler from SelectionUI is reused when one exists; otherwise a new one is
            // built on the application held by BidirectionalHandler.
            if (SelectionUI.m_SelectionHandler == null)
            {
                selectionHandler = new SelectionHandler(BidirectionalHandler.m_inventorApplication);
            }
            else
            {
                selectionHandler = SelectionUI.m_SelectionHandler;
            }
            // The handler's return value says whether saved selection data was found; only then is
            // the stream deserialized, so tempDict stays null for a document without saved
            // selections.
            if (selectionHandler.LoadSelectionsFromInventorFile(document, out mstream))
            {
                tempDict = SelectionUI.DeserializeSelections(mstream, documentName);
            }

            List<Document> componentDocs = new List<Document>();
            // Only assemblies are searched for component selections; for other documents the root
            // load above is the whole result.
            if (document.DocumentType == DocumentTypeEnum.kAssemblyDocumentObject)
            {
                string rootName = "";
                if (document.FullDocumentName != null)
                {
                    rootName = document.FullDocumentName;
                }
                else
                {
                    rootName = document.InternalName;
                }
                // Top-level occurrences and all leaf occurrences are combined, so subassemblies
                // directly under the root and parts at any depth are both visited. An occurrence
                // can be listed twice, which the componentDocs check handles per document.
                List<ComponentOccurrence> levelLeafComp = new List<ComponentOccurrence>();
                foreach (ComponentOccurrence compOcc in ((AssemblyDocument)document).ComponentDefinition.Occurrences)
                {
                    levelLeafComp.Add(compOcc);
                }
                foreach (ComponentOccurrence occ in ((AssemblyDocument)document).ComponentDefinition.Occurrences.AllLeafOccurrences)
                {
                    levelLeafComp.Add(occ);
                }
                foreach (ComponentOccurrence compOcc in levelLeafComp)
                {
                    // Definition.Document is cast with as, so an occurrence whose definition gives
                    // no Document is skipped, and componentDocs makes each file be read once
                    // however many occurrences reference it.
                    var componentDoc = compOcc.Definition.Document as Document;

                    if (componentDoc != null && !componentDocs.Contains(componentDoc))
                    {
                        componentDocs.Add(componentDoc);
                        // Each component file gets its own stream, which is closed once its
                        // entries are merged.
                        mstream = new MemoryStream();

                        if (selectionHandler.LoadSelectionsFromInventorFile(componentDoc, out mstream))
                        {
                            // Component data is deserialized under rootName, and the loops below
                            // place every entry under the root's key whatever set names the
                            // component file holds.
                            DocumentDictionary test = SelectionUI.DeserializeSelections(mstream, rootName);

                            foreach (string compselectionSetName in test.Keys)
                            {
                                foreach (string compselectionName in test[compselectionSetName].Keys)
                                {
                                    foreach (var obj in test[compselectionSetName][compselectionName])
                                    {
                                        // Each entry is marked as component-loaded and tied to its
                                        // file; later binding uses these two fields to load the
                                        // key in that file's ReferenceKeyManager.
                                        obj.isLoadedFromComponent = true;
                                        obj.componentDocument = componentDoc;

                                        // The merge creates the dictionary, the root key or the
                                        // selection name as needed and then appends; when a name
                                        // already holds entries of another type, the new entry
                                        // goes under a suffixed name instead.
                                        if (tempDict == null)
                                        {
                                            tempDict = new DocumentDictionary();
                                            tempDict.Add(rootName, compselectionName, obj);
                                        }

                                        else if (!tempDict.ContainsKey(rootName))
                                        {
                                            tempDict.Add(rootName, compselectionName, obj);
                                        }
                                        else if (!tempDict[rootName].ContainsKey(compselectionName))
                                        {
                                            tempDict[rootName].Add(compselectionName, obj);
                                        }
                                        else
                                        {
                                            // Type consistency is judged by the first entry under
                                            // the name. Example: Hole1.Top.iam holds face entries
                                            // and an edge entry arrives with that name; it is
                                            // stored under Hole1.Top.iam.edge, appended if that
                                            // key exists and created otherwise.
                                            if (tempDict[rootName][compselectionName][0].SelectionEntityType == obj.SelectionEntityType)
                                            {
                                                tempDict[rootName][compselectionName].Add(obj);
                                            }
                                            else
                                            {
                                                string suffix = string.Empty;

                                                // Type values without a case get .unknown, so they
                                                // still land in a separate set rather than mixing
                                                // with the first entry's type.
                                                switch (obj.SelectionEntityType)
                                                {
                                                    case (int)SelectionEntityType.FaceSelection:
                                                        suffix = ".face";
                                                        break;
                                                    case (int)SelectionEntityType.EdgeSelection:
                                                        suffix = ".edge";
                                                        break;
                                                    case (int)SelectionEntityType.VertexSelection:
                                                        suffix = ".vertex";
                                                        break;
                                                    case (int)SelectionEntityType.BodySelection:
                                                        suffix = ".body";
                                                        break;
                                                    case (int)SelectionEntityType.ObjectSelection:
                                                        suffix = ".object";
                                                        break;
                                                    case (int)SelectionEntityType.ComponentSelection:
                                                        suffix = ".component";
                                                        break;
                                                    default:
                                                        suffix = ".unknown";
                                                        break;
                                                }

                                                if (tempDict[rootName].ContainsKey(compselectionName + suffix))
                                                    tempDict[rootName][compselectionName + suffix].Add(obj);
                                                else
                                                    tempDict[rootName].Add(compselectionName + suffix, obj);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        //Close component handler for older versions of inventor to proced with selection UI
                        if (mstream != null)
                        {
                            mstream.Close();
                        }

                    }
                }
            }
            //Close component handler for older versions of inventor to proced with selection UI
            if (mstream != null)
            {
                // Closes whichever stream mstream last referred to; for a part, or an assembly
                // with no component documents, this is the root's stream.
                mstream.Close();
            }
            // May be null when neither the document nor any component holds saved selections.
            return tempDict;
        }

        /// <summary>
        /// Get the integer EntityType corresponding 
        /// to its object type enum
        /// </summary>
        /// <param name="objType"></param>
        /// <returns>integer ENtity type</returns>
        internal static int GetEntityType(ObjectTypeEnum objType, object obj)
        {
            // Native and proxy forms map to the same value, so a selection keeps its type whether
            // it was picked in a part or through an assembly occurrence.
            switch (objType)
            {
                case ObjectTypeEnum.kFaceObject:
                case ObjectTypeEnum.kFaceProxyObject:
                    return (int)SelectionEntityType.FaceSelection;
                case ObjectTypeEnum.kEdgeObject:
                case ObjectTypeEnum.kEdgeProxyObject:
                    return (int)SelectionEntityType.EdgeSelection;
                case ObjectTypeEnum.kVertexObject:
                case ObjectTypeEnum.kVertexProxyObject:
                    return (int)SelectionEntityType.VertexSelection;
                case ObjectTypeEnum.kSurfaceBodyObject:
                case ObjectTypeEnum.kSurfaceBodyProxyObject:
                    return (int)SelectionEntityType.BodySelection;
                case ObjectTypeEnum.kComponentOccurrenceObject:
                case ObjectTypeEnum.kComponentOccurrenceProxyObject:
                // Welds and exploded components count as component selections, like occurrences.
                case ObjectTypeEnum.kWeldsObject:
                case ObjectTypeEnum.kWeldsProxyObject:
                case ObjectTypeEnum.kExplodedCompProxyObject:
                case ObjectTypeEnum.kExplodedCompObject:
                    return (int)SelectionEntityType.ComponentSelection;
                // Component definitions map to ObjectSelection, the type UpdateDocumentDictionary
                // handles separately for component entries.
                case ObjectTypeEnum.kPartComponentDefinitionObject:
                case ObjectTypeEnum.kAssemblyComponentDefinitionObject:
                    return (int)SelectionEntityType.ObjectSelection;
                default:
                    // Other objects are checked for features: one body makes the feature a face
                    // selection, several make it a body selection, and a feature with no bodies or
                    // any other object yields UnknownSelection.
                    if (obj is PartFeature && ((PartFeature)obj).SurfaceBodies.Count == 1)
                        return (int)SelectionEntityType.FaceSelection;
                    else if(obj is PartFeature && ((PartFeature)obj).SurfaceBodies.Count > 1)
                        return (int)SelectionEntityType.BodySelection;
                    return (int)SelectionEntityType.UnknownSelection;
            }
        }

        /// <summary>
        /// This function returns updated the entity dictionary.
        /// </summary>
        /// <param name="document"></param>
        /// <param name="selectionEntityObjectList"></param>
        public static List<SelectionEntityObject> GetUpdatedEntityDictionary(Document document, List<SelectionEntityObject> selectionEntityObjectList)
        {
            // A fresh list is built rather than editing the input, so the caller decides whether
            // to replace its stored entries with the returned ones.
            List<SelectionEntityObject> newEntityObjectList = new List<SelectionEntityObject>();
            // Each stored entry with a key is re-bound in the given document and its key
            // regenerated, so the returned list holds fresh keys for the current state.
            foreach (SelectionEntityObject selectionEntityObject in selectionEntityObjectList)
            {
                byte[] contextData = selectionEntityObject.ContextData;
                object objInDictionary = null;
                object context = null;
                string documentGuid;
                // Entries without a key, such as object selections, are carried over as they are.
                if (contextData.Length == 0)
                {
                    newEntityObjectList.Add(selectionEntityObject);
                    continue;
                }
                // Loading the context sits outside the try, so a context array this document's
                // manager cannot read throws to the caller; only a failure in binding is caught.
                int convertContext = document.ReferenceKeyManager.LoadContextFromArray(ref contextData);
                // Bind the key to an object to create the instance.
                byte[] key = selectionEntityObject.EntityId;
                try
                {
                    // A bind that throws leaves objInDictionary null, and that entry is then left
                    // out of the returned list entirely.
                    objInDictionary = document.ReferenceKeyManager.BindKeyToObject(ref key, convertContext, out context);
                }
                catch (Exception ex)
                {
                    // Debug info.
                    objInDictionary = null;
                    System.Diagnostics.Debug.WriteLine(ex.ToString());
                }

                //  once object is extracted from the reference key and context back this object in saved object collection dictionary for future use
                if (objInDictionary != null)
                {
                    // When the bind returns an ObjectCollection, each member gets its own entry
                    // with a newly generated key and context.
                    if (objInDictionary is ObjectCollection)
                    {
                        foreach (object activeEntity in (ObjectCollection)objInDictionary)
                        {
                            //create a new Key
                            byte[] tempKey = GetSelectionObjectReferenceKey(activeEntity, document.ReferenceKeyManager, out contextData, out documentGuid);
                            // New entries carry entity, type, key and context only; the stored
                            // entry's DocumentGuid and component fields are not copied.
                            newEntityObjectList.Add(
                                new SelectionEntityObject
                                {
                                    entity = activeEntity,
                                    SelectionEntityType = (int)GetEntityType((ObjectTypeEnum)activeEntity.GetType().InvokeMember("Type",
                                                BindingFlags.GetProperty, null, activeEntity, null), activeEntity),
                                    ContextData = contextData,
                                    EntityId = tempKey
                                });

                        }
                    }
                    else
                    {
                        //create a new Key
                        byte[] tempKey = GetSelectionObjectReferenceKey(objInDictionary, document.ReferenceKeyManager, out contextData, out documentGuid);

                        newEntityObjectList.Add(
                        new SelectionEntityObject
                        {
                            entity = objInDictionary,
                            SelectionEntityType = (int)GetEntityType((ObjectTypeEnum)objInDictionary.GetType().InvokeMember("Type",
                                                BindingFlags.GetProperty, null, objInDictionary, null), objInDictionary),
                            ContextData = contextData,
                            EntityId = tempKey
                        }
                        );
                    }

                }
            }

            //Check for duplicate object entries
            Dictionary<object, SelectionEntityObject> oldCollectionList = new Dictionary<object, SelectionEntityObject>();
            // Duplicates are found by entity: the first entry for each entity is kept in
            // oldCollectionList and every later one is collected here, so two stored keys that now
            // resolve to the same entity leave one entry.
            var newCollectionList = new List<SelectionEntityObject>();

            foreach (var newpair in newEntityObjectList)
            {
                if (!oldCollectionList.ContainsKey(newpair.entity))
                    oldCollectionList.Add(newpair.entity, newpair);
                else
                    newCollectionList.Add(newpair);
            }

            foreach (var item in newCollectionList)
            {
                // Removal runs after the scan, so the list is not changed while it is being
                // enumerated.
                newEntityObjectList.Remove(item);
            }

            return newEntityObjectList;
        }

        /// <summary>
        /// Rebinds every selection set stored under documentName in place and regenerates keys;
        /// when given, surfaceBody filters component body entries by face count and resolves
        /// component object selections.
        /// </summary>
        public static void UpdateDocumentDictionary(Document document, DocumentDictionary documentDictionary, string documentName, SurfaceBody surfaceBody, SurfaceBodyProxy surfaceBodyProxy)
        {
            // Keys are copied to a separate list first, and each set's entries are copied again
            // below, so the sets can be cleared and refilled without enumerating them at the same
            // time.
            List<string> keyCollection = new List<string>();
            foreach (string key in documentDictionary[documentName].Keys)
            {
                keyCollection.Add(key);
            }

            foreach (string key in keyCollection)
            {
                List<SelectionEntityObject> entityObjectList = new List<SelectionEntityObject>();
                List<SelectionEntityObject> loopIterator = new List<SelectionEntityObject>();
                loopIterator.AddRange(documentDictionary[documentName][key]);
                foreach (SelectionEntityObject selectionEntityObject in loopIterator)
                {
                    // Component object selections have no key to bind. When surfaceBody belongs to
                    // the part whose InternalName matches the entry's DocumentGuid, the entity is
                    // pointed at that document's component definition; the entry is edited in
                    // place and not added to the rebuilt list.
                    if (selectionEntityObject.isLoadedFromComponent && selectionEntityObject.SelectionEntityType == (int)SelectionEntityType.ObjectSelection)
                    {
                        if (surfaceBody != null)
                        {
                            if (surfaceBody.Parent is PartComponentDefinition && ((Document)((PartComponentDefinition)surfaceBody.Parent).Document).InternalName == selectionEntityObject.DocumentGuid)
                            {
                                if (((PartComponentDefinition)surfaceBody.Parent).Document is PartDocument)
                                    selectionEntityObject.entity = (((PartComponentDefinition)surfaceBody.Parent).Document as PartDocument).ComponentDefinition;
                                else
                                    selectionEntityObject.entity = (((PartComponentDefinition)surfaceBody.Parent).Document as AssemblyDocument).ComponentDefinition;
                            }
                        }
                        continue;
                    }
                    byte[] contextData;
                    contextData = selectionEntityObject.ContextData;

                    // Entries without saved context are carried into the rebuilt list unchanged.
                    if (contextData.Length == 0)
                    {
                        entityObjectList.Add(selectionEntityObject);
                        continue;
                    }
                    //  get the inventor Selection object from dictionary if not already populated
                    object objInDictionary = null;
                    object context = null;
                    // -1 means no context has been loaded yet; it is replaced before any bind.
                    int convertContext = -1;
                    string documentGuid;
                    try
                    {

                        // Load the context. In this scenario, contextData will be a
                        // saved data context as a byte array which was returned from
                        // a Save operation on a ReferenceKeyManager.  So long as the
                        // key is still valid, we will get the same entity object as
                        // the output.
                        if (!selectionEntityObject.isLoadedFromComponent)
                        {
                            // Entries that are not from a component are resolved through the
                            // document passed in.
                            convertContext = document.ReferenceKeyManager.LoadContextFromArray(ref contextData);
                            // Bind the key to an object to create the instance.
                            byte[] entityKey = selectionEntityObject.EntityId;

                            objInDictionary = document.ReferenceKeyManager.BindKeyToObject(ref entityKey, convertContext, out context);
                        }
                        else
                        {
                            // Component entries are bound in their own file, and the new key for a
                            // single entity below is made there as well.
                            convertContext = ((Document)selectionEntityObject.componentDocument).ReferenceKeyManager.LoadContextFromArray(ref contextData);
                            // Bind the key to an object to create the instance.
                            byte[] entityKey = selectionEntityObject.EntityId;

                            objInDictionary = ((Document)selectionEntityObject.componentDocument).ReferenceKeyManager.BindKeyToObject(ref entityKey, convertContext, out context);
                            // Bodies resolved from a component are checked against surfaceBody
                            // when one is given, and a different face count discards the bind.
                            // Example: the bound body has 6 faces and surfaceBody has 7, so
                            // objInDictionary becomes null and no entry is produced for it.
                            if (((ObjectTypeEnum)objInDictionary.GetType().InvokeMember("Type",
                                                   BindingFlags.GetProperty, null, objInDictionary, null)) == ObjectTypeEnum.kSurfaceBodyObject ||
                                ((ObjectTypeEnum)objInDictionary.GetType().InvokeMember("Type", 
                                BindingFlags.GetProperty, null, objInDictionary, null)) == ObjectTypeEnum.kSurfaceBodyProxyObject)
                            {
                                if (surfaceBody != null && surfaceBody.Faces.Count != ((SurfaceBody)objInDictionary).Faces.Count)
                                {
                                    objInDictionary = null;
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Debug info.
                        objInDictionary = null;
                        // Any exception in loading, binding or the Type read ends here, including
                        // a null bind result reaching GetType, and leaves the entry out of the
                        // rebuilt list.
                        System.Diagnostics.Debug.WriteLine(ex.ToString());
                    }

                    //  once object is extracted from the reference key and context back this object in saved object collection dictionary for future use
                    if (objInDictionary != null)
                    {
                        if (objInDictionary is ObjectCollection)
                        {
                            foreach (object activeEntity in (ObjectCollection)objInDictionary)
                            {
                                //create a new Key
                                byte[] tempKey = GetSelectionObjectReferenceKey(activeEntity, document.ReferenceKeyManager, out contextData, out documentGuid);
                                entityObjectList.Add(
                                    new SelectionEntityObject
                                    {
                                        entity = activeEntity,
                                        SelectionEntityType = GetEntityType((ObjectTypeEnum)activeEntity.GetType().InvokeMember("Type",
                                                BindingFlags.GetProperty, null, activeEntity, null), activeEntity),
                                        ContextData = contextData,
                                        EntityId = tempKey
                                    });

                            }
                        }
                        else
                        {
                            //create a new Key
                            byte[] tempKey = GetSelectionObjectReferenceKey(objInDictionary, selectionEntityObject.isLoadedFromComponent ? ((Document)selectionEntityObject.componentDocument).ReferenceKeyManager : document.ReferenceKeyManager, out contextData, out documentGuid);

                            entityObjectList.Add(
                            new SelectionEntityObject
                            {
                                entity = objInDictionary,
                                SelectionEntityType = GetEntityType((ObjectTypeEnum)objInDictionary.GetType().InvokeMember("Type",
                                                BindingFlags.GetProperty, null, objInDictionary, null), objInDictionary),
                                ContextData = contextData,
                                EntityId = tempKey,
                                isLoadedFromComponent = selectionEntityObject.isLoadedFromComponent,
                                componentDocument = selectionEntityObject.componentDocument
                            }
                            );
                        }
                    }
                }

                //Check for duplicate object entries
                Dictionary<object, SelectionEntityObject> oldCollectionList = new Dictionary<object, SelectionEntityObject>();
                // Same first-wins duplicate removal by entity as in GetUpdatedEntityDictionary.
                var newCollectionList = new List<SelectionEntityObject>();

                foreach (var newpair in entityObjectList)
                {
                    if (!oldCollectionList.ContainsKey(newpair.entity))
                        oldCollectionList.Add(newpair.entity, newpair);
                    else
                        newCollectionList.Add(newpair);
                }

                foreach (var item in newCollectionList)
                {
                    entityObjectList.Remove(item);
                }
                // A set is replaced only when at least one entry survived; if every bind failed,
                // the stored entries stay untouched. Component object selections skipped above are
                // not in entityObjectList, so they are gone whenever the set is replaced.
                if (entityObjectList.Count != 0)
                {
                    documentDictionary[documentName][key].Clear();
                    documentDictionary[documentName][key].AddRange(entityObjectList);
                }
            }
        }

        /// <summary>
        /// Maps an entity from an origin document to its counterparts in the current assembly,
        /// using the occurrences ComponentBodyHandler reports for the origin's document; returns a
        /// list of matches, or null when nothing matched or the type is not handled.
        /// </summary>
        public static List<object> GetCurrentLevelEntityFromOriginEntity(Document document, object originEntity, bool isObjectSelection = false, string documentGuid = "")
        {
            ComponentBodyHandler mComponentHandler = new ComponentBodyHandler(document);
            // For object selections the origin is replaced by the component definition of the
            // first leaf occurrence whose document InternalName equals documentGuid. The document
            // must be an assembly for the cast to succeed, and with no match originEntity stays as
            // it was passed.
            if (isObjectSelection)
            {
                var compOccList = ((AssemblyDocument)document).ComponentDefinition.Occurrences.AllLeafOccurrences;
                foreach (ComponentOccurrence occ in compOccList)
                {
                    if (documentGuid == ((Document)occ.Definition.Document).InternalName)
                    {
                        if (((Document)occ.Definition.Document) is PartDocument)
                        {
                            originEntity = ((PartDocument)occ.Definition.Document).ComponentDefinition;
                            break;
                        }
                        else
                        {
                            originEntity = ((AssemblyDocument)occ.Definition.Document).ComponentDefinition;
                            break;
                        }
                    }
                }
            }

            // Faces are matched by TransientKey across the bodies of each current occurrence, and
            // the first match is returned alone; with no match, control falls through to the final
            // return null.
            if (originEntity is Face)
            {
                List<ComponentOccurrence> orgDocCurrentComp = mComponentHandler.OriginDocumentCurrentComponents(((Face)originEntity).SurfaceBody.ComponentDefinition.Document as Document);
                foreach (ComponentOccurrence occ in orgDocCurrentComp)
                {
                    foreach (SurfaceBody sBody in occ.SurfaceBodies)
                    {
                        foreach (Face face in sBody.Faces)
                        {
                            if (face.TransientKey == ((Face)originEntity).TransientKey)
                            {
                                return new List<object> { face };
                            }
                        }
                    }
                }
            }
            else if (originEntity is Edge)
            {
                // An edge's origin document is found through its first adjacent face, Faces[1] in
                // Inventor's 1-based indexing.
                List<ComponentOccurrence> orgDocCurrentComp = mComponentHandler.OriginDocumentCurrentComponents(((Edge)originEntity).Faces[1].SurfaceBody.ComponentDefinition.Document as Document);
                foreach (ComponentOccurrence occ in orgDocCurrentComp)
                {
                    foreach (SurfaceBody sBody in occ.SurfaceBodies)
                    {
                        foreach (Edge edge in sBody.Edges)
                        {
                            if (edge.TransientKey == ((Edge)originEntity).TransientKey)
                            {
                                return new List<object> { edge };
                            }
                        }
                    }
                }
            }
            else if (originEntity is Vertex)
            {
                // Vertices use the same first-face route to the origin document and the same
                // first-match-by-TransientKey rule.
                List<ComponentOccurrence> orgDocCurrentComp = mComponentHandler.OriginDocumentCurrentComponents(((Vertex)originEntity).Faces[1].SurfaceBody.ComponentDefinition.Document as Document);
                foreach (ComponentOccurrence occ in orgDocCurrentComp)
                {
                    foreach (SurfaceBody sBody in occ.SurfaceBodies)
                    {
                        foreach (Vertex vertex in sBody.Vertices)
                        {
                            if (vertex.TransientKey == ((Vertex)originEntity).TransientKey)
                            {
                                return new List<object> { (object)vertex };
                            }
                        }
                    }
                }
            }
            else if (originEntity is SurfaceBody || originEntity is SurfaceBodyProxy)
            {
                // The origin components come from the body's ComponentDefinition, whether the body
                // is native or a proxy.
                List<ComponentOccurrence> originComponents;
                if (originEntity is SurfaceBody)
                {
                    originComponents = mComponentHandler.OriginDocumentCurrentComponents(((SurfaceBody)originEntity).ComponentDefinition.Document as Document);
                }
                else
                {
                    originComponents = mComponentHandler.OriginDocumentCurrentComponents(((SurfaceBodyProxy)originEntity).ComponentDefinition.Document as Document);
                }

                foreach (ComponentOccurrence occ in originComponents)
                {
                    foreach (SurfaceBody surfaceBody in occ.SurfaceBodies)
                    {
                        //When Loading using Component activation , the selection Dictionary returns SurfaceBodyProxy so to match both bodies comparing name.
                        if ((originEntity is SurfaceBody && surfaceBody.Name == ((SurfaceBody)originEntity).Name) ||
                            ((originEntity is SurfaceBodyProxy && surfaceBody.Name == ((SurfaceBodyProxy)originEntity).Name)))
                        {
                            // The first body with a matching name is returned, so when bodies in
                            // several occurrences share that name, the first occurrence listed
                            // wins.
                            return new List<object> { surfaceBody };
                        }
                    }
                }
            }
            else if (originEntity is PartComponentDefinition)
            {
                // A part definition yields every leaf occurrence whose definition document is that
                // part, compared with == on the Document references; the list can be empty but is
                // not null.
                var compOccList = ((AssemblyDocument)document).ComponentDefinition.Occurrences.AllLeafOccurrences;

                List<object> componentList = new List<object>();
                foreach (ComponentOccurrence compOcc in compOccList)
                {
                    if ((Document)compOcc.Definition.Document == (((PartComponentDefinition)originEntity).Document as Document))
                    {
                        componentList.Add(compOcc);
                    }
                }
                return componentList;
            }
            else if (originEntity is PartFeature)
            {
                // Features are matched by name among the features affecting each current body, and
                // every match is collected, so one origin feature can give several results across
                // occurrences.
                List<ComponentOccurrence> orgDocCurrentComp = mComponentHandler.OriginDocumentCurrentComponents(((PartFeature)originEntity).SurfaceBody.ComponentDefinition.Document as Document);

                List<object> featureList = new List<object>();
                foreach (ComponentOccurrence occ in orgDocCurrentComp)
                {
                    foreach (SurfaceBody sBody in occ.SurfaceBodies)
                    {
                        foreach (PartFeature feature in sBody.AffectedByFeatures)
                        {
                            if (feature.Name == ((PartFeature)originEntity).Name)
                            {
                                featureList.Add(feature);
                            }
                        }
                    }
                }
                return featureList;
            }
            // Reached for unhandled types and for face, edge, vertex or body origins with no
            // match.
            return null;
        }
    }
}
