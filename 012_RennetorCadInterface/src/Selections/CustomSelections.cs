/*
 * Builds a text description of which stored named selections touch one CAD body, as key/value
 * lines such as "SelectionId:", "BodySel:" and "FaceSel:". GetCustomSelection walks every
 * selection name stored for a document and classifies the first entity of each by its Inventor
 * object type. It then hands the body and two scratch StringBuilders to a handler for features,
 * faces, edges, vertices, bodies, component definitions or occurrences and patterns. Each handler
 * either appends lines for the matching entities or clears the selection's block, and only blocks
 * that are not empty reach the result. GetBodyMin derives the body label used in those lines from
 * an entity string, and DocumentDictionary stores the selections under each document name.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Text.RegularExpressions;

using Inventor;

using RallaVik;
using Rennetor.CadInterface.Geometry;

using Environment = System.Environment;

namespace Rennetor.CadInterface.Selections
{
	/// <summary>
	/// A set of static helpers with no fields; within one call of GetCustomSelection, the only
	/// state the methods share is the StringBuilders passed between them.
	/// </summary>
	class CustomSelections
	{
        /// <summary>
        /// Returns one block for each stored selection of documentName that refers to this body,
        /// each block ended by a newline; an empty builder means nothing matched or the document
        /// has no entry. At least one of surfaceBody and surfaceBodyProxy must be non-null, because
        /// the face, edge and vertex handlers read the proxy whenever surfaceBody is null.
        /// </summary>
        public static StringBuilder GetCustomSelection(Document document, SurfaceBody surfaceBody, SurfaceBodyProxy surfaceBodyProxy, string instanceName, int bodyNumber, string entityString, GeomEntityDictionary bodyObj, DocumentDictionary documentDictionary, string documentName)
        {
            string bodyMin = "";

            // Collects the finished blocks of all selections and is the return value.
            StringBuilder geomEntityStrBuildr = new StringBuilder();
            // Holds the block of the selection being processed, while tempSelectionStrBuildr is
            // scratch space the handlers fill with keys or level lines before copying them in;
            // both are replaced with fresh builders for each selection.
            StringBuilder thisSelectionStrBuildr = new StringBuilder();
            StringBuilder tempSelectionStrBuildr = new StringBuilder();

            // Runs before the lookup with the same document, name and body, so any change it makes
            // to documentDictionary is seen by the loop below.
            Utils.UpdateDocumentDictionary(document, documentDictionary, documentName, surfaceBody, surfaceBodyProxy);

            // A document name with no entry gives an empty result instead of a
            // KeyNotFoundException from the indexer.
            if ( documentDictionary.Count != 0 && documentDictionary.ContainsKey(documentName))
            {
                foreach (string selectionObj in documentDictionary[documentName].Keys)
                {

                    // Empty entity lists are skipped, since index 0 is read to decide the kind of
                    // the selection.
                    if (documentDictionary[documentName][selectionObj].Count != 0)
                    {
                        // The first entry decides the kind of the whole selection; the feature,
                        // face, edge and vertex handlers cast every entry to that kind, so those
                        // lists must hold one kind only.
                        object selectionEntityObject = documentDictionary[documentName][selectionObj][0].entity;
                        if (selectionEntityObject != null)
                        {
                            // The entity is held as object, so the Inventor Type property is read
                            // by late binding; it gives the ObjectTypeEnum value the switch below
                            // tests.
                            ObjectTypeEnum selectionObjType = (ObjectTypeEnum)selectionEntityObject.GetType().InvokeMember("Type", BindingFlags.GetProperty, null, selectionEntityObject, null);

                            thisSelectionStrBuildr = new StringBuilder();

                            tempSelectionStrBuildr = new StringBuilder();

                            // Header lines, e.g. selection "Hole1" in a document displayed as
                            // "Block.ipt" gives "SelectionId: Hole1.Block.ipt" and "SelectionName:
                            // Hole1".
                            thisSelectionStrBuildr.Append("SelectionId: ");
                            thisSelectionStrBuildr.Append(selectionObj);
                            thisSelectionStrBuildr.Append(".");
                            thisSelectionStrBuildr.Append(document.DisplayName);
                            thisSelectionStrBuildr.Append(Environment.NewLine);

                            thisSelectionStrBuildr.Append("SelectionName: ");
                            thisSelectionStrBuildr.Append(selectionObj);
                            thisSelectionStrBuildr.Append(Environment.NewLine);

                            // bodyNumber is appended directly after the fixed three-letter
                            // literal, with no separator.
                            thisSelectionStrBuildr.Append("InstanceIDSel: ");
                            thisSelectionStrBuildr.Append("AAA");
                            thisSelectionStrBuildr.Append(bodyNumber);
                            thisSelectionStrBuildr.Append(Environment.NewLine);

                            // Depends only on entityString, so every selection in this call gets
                            // the same label; it is an empty string when entityString holds no
                            // VertexId, EdgeId or FaceId.
                            bodyMin = GetBodyMin(entityString).ToString();

                            // Features are caught by a type check before the switch because none
                            // of the switch cases is a feature type. The handler can replace the
                            // scratch builder, so its return value is stored back.
                            if (documentDictionary[documentName][selectionObj][0].entity is PartFeature)
                            {
                                tempSelectionStrBuildr = FeatureObject(surfaceBody, surfaceBodyProxy, documentDictionary, documentName, bodyMin, thisSelectionStrBuildr, tempSelectionStrBuildr, selectionObj);
                            }

                            else
                            {
                                // Each case leaves the block either extended with lines for this
                                // body or cleared. A type with no case keeps only the three header
                                // lines, and that header-only block is still added to the result.
                                switch (selectionObjType)
                                {
                                    case ObjectTypeEnum.kFaceObject:
                                    case ObjectTypeEnum.kFaceProxyObject:
                                        FaceObject(surfaceBody, surfaceBodyProxy, documentDictionary, documentName, bodyMin, thisSelectionStrBuildr, tempSelectionStrBuildr, selectionObj, document);
                                        break;
                                    case ObjectTypeEnum.kEdgeObject:
                                    case ObjectTypeEnum.kEdgeProxyObject:
                                        EdgeObject(surfaceBody, surfaceBodyProxy, documentDictionary, documentName, bodyMin, thisSelectionStrBuildr, tempSelectionStrBuildr, selectionObj, document);
                                        break;
                                    case ObjectTypeEnum.kVertexObject:
                                    case ObjectTypeEnum.kVertexProxyObject:
                                        VertexObject(surfaceBody, surfaceBodyProxy, documentDictionary, documentName, bodyMin, thisSelectionStrBuildr, tempSelectionStrBuildr, selectionObj, document);
                                        break;
                                    case ObjectTypeEnum.kPartComponentDefinitionObject:
                                    case ObjectTypeEnum.kAssemblyComponentDefinitionObject:

                                        // For a selection loaded from a component, the selected
                                        // definition must be the part definition that owns this
                                        // body; any other definition, an assembly definition
                                        // included, clears the block.
                                        if (documentDictionary[documentName][selectionObj][0].isLoadedFromComponent)
                                        {
                                            // The ?? picks the part body when given, else the
                                            // native body behind the proxy; because &&
                                            // short-circuits, the cast runs only after the Parent
                                            // has passed the PartComponentDefinition test.
                                            if ((surfaceBody ?? surfaceBodyProxy.NativeObject).Parent is PartComponentDefinition && documentDictionary[documentName][selectionObj][0].entity == (PartComponentDefinition)(surfaceBody ?? surfaceBodyProxy.NativeObject).Parent)
                                            {
                                                // Only a BodySel line is written here, without the
                                                // BodyId line that the face, edge and vertex
                                                // handlers add.
                                                thisSelectionStrBuildr.Append("BodySel: ");
                                                thisSelectionStrBuildr.Append(bodyMin);
                                            }

                                            else
                                                thisSelectionStrBuildr.Clear();
                                            
                                        }
                                        else
                                        {
                                            // When the selection is not loaded from a component,
                                            // the definition matches whatever body is being
                                            // processed.
                                            thisSelectionStrBuildr.Append("BodySel: ");
                                            thisSelectionStrBuildr.Append(bodyMin);
                                        }
                                        break;
                                    case ObjectTypeEnum.kSurfaceBodyObject:
                                    case ObjectTypeEnum.kSurfaceBodyProxyObject:
                                        BodyObject(surfaceBody, surfaceBodyProxy, documentDictionary, documentName, bodyMin, thisSelectionStrBuildr, tempSelectionStrBuildr, selectionObj);
                                        break;
                                    case ObjectTypeEnum.kComponentOccurrenceObject:
                                    case ObjectTypeEnum.kComponentOccurrenceProxyObject:
                                    case ObjectTypeEnum.kRectangularOccurrencePatternObject:
                                    case ObjectTypeEnum.kRectangularOccurrencePatternProxyObject:
                                    case ObjectTypeEnum.kOccurrencePatternElementObject:
                                    case ObjectTypeEnum.kOccurrencePatternElementProxyObject:
                                        // Only the proxy is passed, so these kinds can match only
                                        // bodies reached through an occurrence; with a null proxy
                                        // no body compares equal and the block is cleared.
                                        ProcessComponentSelection(surfaceBodyProxy, documentDictionary, documentName, bodyMin, thisSelectionStrBuildr, tempSelectionStrBuildr, selectionObj);
                                        break;
                                    default:

                                        break;
                                }
                            }

                            // Handlers signal no match by clearing the block, so an empty builder
                            // here leaves the selection out; otherwise a newline closes the block,
                            // e.g. after "BodySel: BodyMinVertex$7".
                            if (thisSelectionStrBuildr.Length != 0)
                            {
                                thisSelectionStrBuildr.Append(Environment.NewLine);
                                geomEntityStrBuildr.Append(thisSelectionStrBuildr);
                            }
                        }

                    }
                }

            }

            

            return geomEntityStrBuildr;
        }

        /// <summary>
        /// Unlike the other handlers, it classifies every entry on its own, so one selection may
        /// mix occurrences, rectangular patterns and pattern elements. Each matching entry adds its
        /// SelectionLevel and BodySel lines to the block, and the block is cleared only when no
        /// entry matched this proxy.
        /// </summary>
        static void ProcessComponentSelection(SurfaceBodyProxy surfaceBodyProxy, DocumentDictionary documentDictionary, string documentName, string bodyMin, StringBuilder selectionStrBuildr, StringBuilder featureStrBuildr, string selectionName)
        {
            // One flag per kind records whether any entry of that kind matched; only their
            // combination is tested, after the loop.
            bool isComponentSubOccurrence = false;
            bool isRectangularPatternSubOccurrence = false;
            bool isOccurrencePatternElementSubOccurrence = false;
            ObjectTypeEnum selectionObjType;

            foreach (SelectionEntityObject selectionEntityObject in documentDictionary[documentName][selectionName])
            {
                // Cleared for each entry because each helper copies all of featureStrBuildr into
                // the block; without this, an earlier entry's lines would be copied again.
                featureStrBuildr.Clear();
                // Read by late binding for each entry, not only for the first.
                selectionObjType = (ObjectTypeEnum)selectionEntityObject.entity.GetType().InvokeMember("Type", BindingFlags.GetProperty, null, selectionEntityObject.entity, null);
                // Entries of any other type are skipped and leave the flags unchanged.
                switch (selectionObjType)
                {
                    case ObjectTypeEnum.kComponentOccurrenceObject:
                    case ObjectTypeEnum.kComponentOccurrenceProxyObject:

                        if (ComponentObject(surfaceBodyProxy, bodyMin, selectionStrBuildr, featureStrBuildr, selectionEntityObject))
                            isComponentSubOccurrence = true;
                        break;

                    case ObjectTypeEnum.kRectangularOccurrencePatternObject:
                    case ObjectTypeEnum.kRectangularOccurrencePatternProxyObject:
                        if (RectangularOccurrencePatternObject(surfaceBodyProxy, bodyMin, selectionStrBuildr, featureStrBuildr, selectionEntityObject))
                            isRectangularPatternSubOccurrence = true;
                        break;

                    case ObjectTypeEnum.kOccurrencePatternElementObject:
                    case ObjectTypeEnum.kOccurrencePatternElementProxyObject:
                        if (OccurrencePatternElementObject(surfaceBodyProxy, bodyMin, selectionStrBuildr, featureStrBuildr, selectionEntityObject))
                            isOccurrencePatternElementSubOccurrence = true;
                        break;
                }
            }

            // No entry matched, so the header is cleared and GetCustomSelection drops the block.
            if (!isComponentSubOccurrence && !isRectangularPatternSubOccurrence && !isOccurrencePatternElementSubOccurrence)
                selectionStrBuildr.Clear();
        }

        /// <summary>
        /// Writes a BodyId line and a FaceSel label, then gathers text from each feature entry. A
        /// feature with exactly one body that equals this body adds the transient keys of all its
        /// faces, and a feature with any other body count adds level lines for a body equal to
        /// surfaceBody. It returns featureStrBuildr because that second branch replaces the builder
        /// with a new one that the caller's variable would not otherwise see.
        /// </summary>
        static StringBuilder FeatureObject(SurfaceBody surfaceBody, SurfaceBodyProxy surfaceBodyProxy, DocumentDictionary documentDictionary, string documentName, string bodyMin, StringBuilder selectionStrBuildr, StringBuilder featureStrBuildr, string selectionName)
        {
            selectionStrBuildr.Append("BodyId: ");
            selectionStrBuildr.Append(bodyMin);
            selectionStrBuildr.Append(Environment.NewLine);

            selectionStrBuildr.Append("FaceSel: ");

            foreach (SelectionEntityObject selectionEntityObject in documentDictionary[documentName][selectionName])
            {
                // Inventor collections are 1-based, so SurfaceBodies[1] below is the feature's
                // only body.
                if (((PartFeature)selectionEntityObject.entity).SurfaceBodies.Count == 1)
                {


                    // Any exception from the comparison, the proxy cast or the face walk is caught
                    // and ignored, so that entry adds no keys.
                    try
                    {
                        // Matches the part body directly or, when a proxy is given, the feature's
                        // body viewed as a proxy; the cast is reached only when the first
                        // comparison fails.
                        if (((PartFeature)selectionEntityObject.entity).SurfaceBodies[1] == surfaceBody || (surfaceBodyProxy != null && (SurfaceBodyProxy)((PartFeature)selectionEntityObject.entity).SurfaceBodies[1] == surfaceBodyProxy))
                        {
                            // Keys end with a space and build up across entries, e.g. faces 11 and
                            // 12 from one feature, then face 30 from another, give "11 12 30 ".
                            foreach (Face face in ((PartFeature)selectionEntityObject.entity).Faces)
                                featureStrBuildr.Append(face.TransientKey + " ");
                        }
                    }
                    catch (Exception) { }
                }

                else
                {
                    // Zero-body features also land here; the fresh builder drops any keys gathered
                    // from earlier entries of this selection.
                    featureStrBuildr = new StringBuilder();
                    foreach (SurfaceBody features in ((PartFeature)selectionEntityObject.entity).SurfaceBodies)
                    {
                        // Only the part body is compared in this branch; the proxy is not
                        // consulted.
                        if (features == surfaceBody)
                        {
                            // Solid bodies are written as level 3 and non-solid bodies as level 2.
                            if (surfaceBody.IsSolid)
                            { featureStrBuildr.Append("SelectionLevel: 3"); }
                            else
                            { featureStrBuildr.Append("SelectionLevel: 2"); }
                            featureStrBuildr.Append(Environment.NewLine);
 

                            featureStrBuildr.Append("BodySel: ");
                            featureStrBuildr.Append(bodyMin);
                        }

                    }
                }
            }


            // Nothing gathered means no feature of this selection touches the body, so the block
            // is cleared and the caller drops it.
            if (featureStrBuildr.Length != 0)
            { selectionStrBuildr.Append(featureStrBuildr); }
            else
            { selectionStrBuildr.Clear(); }

            return featureStrBuildr;
        }

        /// <summary>
        /// Writes BodyId and a FaceSel label followed by the space-ended transient keys of every
        /// selected face on this body, e.g. "FaceSel: 17 42 ", and clears the block when no
        /// selected face is on the body. A face matches when its body is the given proxy, when its
        /// body is the given part body and there is no proxy, or, for entries loaded from a
        /// component, through the key and definition test below.
        /// </summary>
        static void FaceObject(SurfaceBody surfaceBody, SurfaceBodyProxy surfaceBodyProxy, DocumentDictionary documentDictionary, string documentName, string bodyMin, StringBuilder selectionStrBuildr, StringBuilder featureStrBuildr, string selectionName, Document document)
        {
            selectionStrBuildr.Append("BodyId: ");
            selectionStrBuildr.Append(bodyMin);
            selectionStrBuildr.Append(Environment.NewLine);

            selectionStrBuildr.Append("FaceSel: ");

            // Transient keys of every face of this body, taken from the part body when present and
            // otherwise from the proxy; they are used only in the loaded-from-component test.
            List<int> transientKeyList = new List<int>();
            if (surfaceBody != null)
            {
                foreach (Face face in surfaceBody.Faces)
                {
                    transientKeyList.Add(face.TransientKey);
                }
            }
            else
            {
                foreach (Face face in surfaceBodyProxy.Faces)
                {
                    transientKeyList.Add(face.TransientKey);
                }
            }
            foreach (SelectionEntityObject selectionEntityObject in documentDictionary[documentName][selectionName])
            {
               
                // With a proxy, the face's own body must be that exact proxy, and the part body is
                // not compared; every entry is cast to Face without a check.
                if (surfaceBodyProxy != null && surfaceBodyProxy == ((Face)selectionEntityObject.entity).SurfaceBody)
                {
                    featureStrBuildr.Append(((Face)selectionEntityObject.entity).TransientKey + " ");
                }
                else if (surfaceBodyProxy == null && surfaceBody == ((Face)selectionEntityObject.entity).SurfaceBody)
                {
                    featureStrBuildr.Append(((Face)selectionEntityObject.entity).TransientKey + " ");
                }
                else if (selectionEntityObject.isLoadedFromComponent && transientKeyList.Contains(((Face)selectionEntityObject.entity).TransientKey))
                {
                    // The same transient key can occur in different parts. The component
                    // definition check keeps only faces of this body's own part. This line reads
                    // surfaceBody, or the proxy's native body when no part body is given.
                    if (((Face)selectionEntityObject.entity).SurfaceBody.ComponentDefinition == (surfaceBody ?? surfaceBodyProxy.NativeObject).ComponentDefinition)
                    {
                        featureStrBuildr.Append(((Face)selectionEntityObject.entity).TransientKey + " ");
                    }
                }
            }

            // An empty key list means no face of this selection lies on the body.
            if (featureStrBuildr.Length == 0)
            { selectionStrBuildr.Clear(); }
            else
            { selectionStrBuildr.Append(featureStrBuildr); }
        }

        /// <summary>
        /// Uses the same three matching tests as FaceObject, applied to edges and written after an
        /// EdgeSel label. The tests take the body of each edge from its first adjacent face.
        /// </summary>
        static void EdgeObject(SurfaceBody surfaceBody, SurfaceBodyProxy surfaceBodyProxy, DocumentDictionary documentDictionary, string documentName, string bodyMin, StringBuilder selectionStrBuildr, StringBuilder featureStrBuildr, string selectionName, Document document)
        {
            selectionStrBuildr.Append("BodyId: ");
            selectionStrBuildr.Append(bodyMin);
            selectionStrBuildr.Append(Environment.NewLine);

            selectionStrBuildr.Append("EdgeSel: ");

            // Keys of every edge of this body, used only for entries loaded from a component.
            List<int> transientKeyList = new List<int>();
            if (surfaceBody != null)
            {
                foreach (Edge edge in surfaceBody.Edges)
                {
                    transientKeyList.Add(edge.TransientKey);
                }
            }
            else
            {
                foreach (Edge edge in surfaceBodyProxy.Edges)
                {
                    transientKeyList.Add(edge.TransientKey);
                }
            }
            Face tempFace;
            foreach (SelectionEntityObject selectionEntityObject in documentDictionary[documentName][selectionName])
            {
                // Collections are 1-based, so Faces[1] is the edge's first face; the body of that
                // face stands for the edge's body in all three tests.
                tempFace = ((Edge)selectionEntityObject.entity).Faces[1];
                if (surfaceBodyProxy != null && surfaceBodyProxy == tempFace.SurfaceBody)
                {
                    featureStrBuildr.Append(((Edge)selectionEntityObject.entity).TransientKey + " ");
                }
                else if (surfaceBodyProxy == null && surfaceBody == tempFace.SurfaceBody)
                {
                    featureStrBuildr.Append(((Edge)selectionEntityObject.entity).TransientKey + " ");
                }
                else if (selectionEntityObject.isLoadedFromComponent && transientKeyList.Contains(((Edge)selectionEntityObject.entity).TransientKey))
                {
                    //for parts in same assembly loaded separately
                    if (tempFace.SurfaceBody.ComponentDefinition == (surfaceBody ?? surfaceBodyProxy.NativeObject).ComponentDefinition)
                    {
                        featureStrBuildr.Append(((Edge)selectionEntityObject.entity).TransientKey + " ");
                    }
                }
            }

            // No matching edge, so the block is cleared and the selection is left out.
            if (featureStrBuildr.Length == 0)
            { selectionStrBuildr.Clear(); }
            else
            { selectionStrBuildr.Append(featureStrBuildr); }
        }

        /// <summary>
        /// Mirrors EdgeObject for vertices under a VertexSel label, taking the body of each
        /// selected vertex from its first adjacent face.
        /// </summary>
        static void VertexObject(SurfaceBody surfaceBody, SurfaceBodyProxy surfaceBodyProxy, DocumentDictionary documentDictionary, string documentName, string bodyMin, StringBuilder selectionStrBuildr, StringBuilder featureStrBuildr, string selectionName, Document document)
        {
            selectionStrBuildr.Append("BodyId: ");
            selectionStrBuildr.Append(bodyMin);
            selectionStrBuildr.Append(Environment.NewLine);

            selectionStrBuildr.Append("VertexSel: ");

            // Keys of every vertex of this body, used only for entries loaded from a component.
            List<int> transientKeyList = new List<int>();
            if (surfaceBody != null)
            {
                foreach (Vertex vertex in surfaceBody.Vertices)
                {
                    transientKeyList.Add(vertex.TransientKey);
                }
            }
            else
            {
                foreach (Vertex vertex in surfaceBodyProxy.Vertices)
                {
                    transientKeyList.Add(vertex.TransientKey);
                }
            }
            Face tempFace;
            foreach (SelectionEntityObject selectionEntityObject in documentDictionary[documentName][selectionName])
            {
                // The vertex's first face decides which body the vertex lies on.
                tempFace = ((Vertex)selectionEntityObject.entity).Faces[1];
                if (surfaceBodyProxy != null && surfaceBodyProxy == tempFace.SurfaceBody)
                {
                    featureStrBuildr.Append(((Vertex)selectionEntityObject.entity).TransientKey + " ");
                }
                else if (surfaceBodyProxy == null && surfaceBody == tempFace.SurfaceBody)
                {
                    featureStrBuildr.Append(((Vertex)selectionEntityObject.entity).TransientKey + " ");
                }
                else if (selectionEntityObject.isLoadedFromComponent && transientKeyList.Contains(((Vertex)selectionEntityObject.entity).TransientKey))
                {
                    //for parts in same assembly loaded separately
                    if (tempFace.SurfaceBody.ComponentDefinition == (surfaceBody ?? surfaceBodyProxy.NativeObject).ComponentDefinition)
                    {
                        featureStrBuildr.Append(((Vertex)selectionEntityObject.entity).TransientKey + " ");
                    }
                }
            }

            // No matching vertex, so the block is cleared.
            if (featureStrBuildr.Length == 0)
            { selectionStrBuildr.Clear(); }
            else
            { selectionStrBuildr.Append(featureStrBuildr); }
        }

        /// <summary>
        /// Returns true when the occurrence, or one of its direct sub-occurrences, owns a body
        /// equal to surfaceBodyProxy, and adds SelectionLevel and BodySel lines for each match. An
        /// occurrence that has sub-occurrences is searched one level down and its own bodies are
        /// skipped; an occurrence with none is searched itself. The proxy and non-proxy branches do
        /// the same walk and differ only in the interface used to reach SubOccurrences.
        /// </summary>
        static bool ComponentObject(SurfaceBodyProxy surfaceBodyProxy, string bodyMin, StringBuilder selectionStrBuildr, StringBuilder featureStrBuildr, SelectionEntityObject selectionEntityObject)
        {
            SurfaceBodies sbds;
            bool isComponentSubOccurrence = false;
            
            if (selectionEntityObject.entity is ComponentOccurrenceProxy)
            {
                if (((ComponentOccurrenceProxy)selectionEntityObject.entity).SubOccurrences.Count != 0)
                {
                    foreach (ComponentOccurrenceProxy componentOccProxy in ((ComponentOccurrenceProxy)selectionEntityObject.entity).SubOccurrences)
                    {
                        sbds = componentOccProxy.SurfaceBodies;
                        // The foreach casts each body to SurfaceBodyProxy, and equality with
                        // surfaceBodyProxy picks out this exact body.
                        foreach (SurfaceBodyProxy srfBdy in sbds)
                        {
                            if (srfBdy == surfaceBodyProxy)
                            {
                                
                                ComponentObjectSelectionString(bodyMin, featureStrBuildr, srfBdy);
                                isComponentSubOccurrence = true;

                            }

                        }
                    }
                }
                else
                {
                    sbds = ((ComponentOccurrence)selectionEntityObject.entity).SurfaceBodies;
                    foreach (SurfaceBodyProxy srfBdy in sbds)
                    {
                        if (srfBdy == surfaceBodyProxy)
                        {
                            
                            ComponentObjectSelectionString(bodyMin, featureStrBuildr, srfBdy);
                            isComponentSubOccurrence = true;

                        }

                    }
                }
            }
            else
            {
                if (((ComponentOccurrence)selectionEntityObject.entity).SubOccurrences.Count != 0)
                {
                    foreach (ComponentOccurrence componentOcc in ((ComponentOccurrence)selectionEntityObject.entity).SubOccurrences)
                    {
                        sbds = componentOcc.SurfaceBodies;
                        foreach (SurfaceBodyProxy srfBdy in sbds)
                        {
                            if (srfBdy == surfaceBodyProxy)
                            {
                                ComponentObjectSelectionString(bodyMin, featureStrBuildr, srfBdy);
                                isComponentSubOccurrence = true;
                            }

                        }
                    }
                }
                else
                {
                    sbds = ((ComponentOccurrence)selectionEntityObject.entity).SurfaceBodies;
                    foreach (SurfaceBodyProxy srfBdy in sbds)
                    {
                        if (srfBdy == surfaceBodyProxy)
                        {
                            ComponentObjectSelectionString(bodyMin, featureStrBuildr, srfBdy);
                            isComponentSubOccurrence = true;
                        }

                    }
                }
            }

            // Copies the gathered lines into the block; when nothing matched, the block is left as
            // it was and the caller decides from the return value.
            if (featureStrBuildr.Length != 0)
                selectionStrBuildr.Append(featureStrBuildr);

            return isComponentSubOccurrence;
        }

        /// <summary>
        /// Searches every occurrence of every element of a rectangular pattern for a body equal to
        /// surfaceBodyProxy, adds level lines for each match and returns whether any matched. An
        /// entity that fails the type check, or a pattern with no elements, adds nothing and
        /// returns false.
        /// </summary>
        static bool RectangularOccurrencePatternObject(SurfaceBodyProxy surfaceBodyProxy, string bodyMin, StringBuilder selectionStrBuildr, StringBuilder featureStrBuildr, SelectionEntityObject selectionEntityObject)
        {
            SurfaceBodies sbds;
            bool isRectangularPatternSubOccurrence = false;

            if (selectionEntityObject.entity is RectangularOccurrencePattern)
            {
                if (((RectangularOccurrencePattern)selectionEntityObject.entity).OccurrencePatternElements.Count != 0)
                {
                    foreach (OccurrencePatternElement occurrencePatternElement in ((RectangularOccurrencePattern)selectionEntityObject.entity).OccurrencePatternElements)
                    {
                        foreach (ComponentOccurrence occurrence in occurrencePatternElement.Occurrences)
                        {
                            sbds = occurrence.SurfaceBodies;
                            foreach (SurfaceBodyProxy srfBdy in sbds)
                            {
                                if (srfBdy == surfaceBodyProxy)
                                {
                                    ComponentObjectSelectionString(bodyMin, featureStrBuildr, srfBdy);
                                    isRectangularPatternSubOccurrence = true;
                                }
                            }
                        }
                    }
                }

            }
            if (featureStrBuildr.Length != 0)
                selectionStrBuildr.Append(featureStrBuildr);

            return isRectangularPatternSubOccurrence;
        }

        /// <summary>
        /// Runs the same search for a single pattern element, comparing the bodies of each of its
        /// occurrences with surfaceBodyProxy; an entity that fails the type check returns false.
        /// </summary>
        static bool OccurrencePatternElementObject(SurfaceBodyProxy surfaceBodyProxy, string bodyMin, StringBuilder selectionStrBuildr, StringBuilder featureStrBuildr, SelectionEntityObject selectionEntityObject)
        {
            SurfaceBodies sbds;
            bool isOccurrencePatternElementSubOccurrence = false;
            if (selectionEntityObject.entity is OccurrencePatternElement)
            {
                foreach (ComponentOccurrence occurrence in ((OccurrencePatternElement)selectionEntityObject.entity).Occurrences)
                {
                    sbds = occurrence.SurfaceBodies;
                    foreach (SurfaceBodyProxy srfBdy in sbds)
                    {
                        if (srfBdy == surfaceBodyProxy)
                        {
                            ComponentObjectSelectionString(bodyMin, featureStrBuildr, srfBdy);
                            isOccurrencePatternElementSubOccurrence = true;
                        }

                    }
                }
            }
            if (featureStrBuildr.Length != 0)
                selectionStrBuildr.Append(featureStrBuildr);

            return isOccurrencePatternElementSubOccurrence;
        }

        /// <summary>
        /// Appends two lines, e.g. a solid body with label "BodyMinFace$3" gives "SelectionLevel:
        /// 3", a newline, then "BodySel: BodyMinFace$3"; no newline follows, as GetCustomSelection
        /// adds one when it keeps the block.
        /// </summary>
        static void ComponentObjectSelectionString(string bodyMin, StringBuilder featureStrBuildr, SurfaceBodyProxy srfBdy)
        {
            if (srfBdy.IsSolid)
            { featureStrBuildr.Append("SelectionLevel: 3"); }
            else
            { featureStrBuildr.Append("SelectionLevel: 2"); }
            featureStrBuildr.Append(Environment.NewLine);

            featureStrBuildr.Append("BodySel: ");
            featureStrBuildr.Append(bodyMin);
        }

        /// <summary>
        /// Matches a body selection against this body: a proxy entry is compared with
        /// surfaceBodyProxy, and any other entry is cast to SurfaceBody and compared with
        /// surfaceBody. Each match appends SelectionLevel and BodySel lines with no BodyId line,
        /// and no match clears the block.
        /// </summary>
        static void BodyObject(SurfaceBody surfaceBody, SurfaceBodyProxy surfaceBodyProxy, DocumentDictionary documentDictionary, string documentName, string bodyMin, StringBuilder selectionStrBuildr, StringBuilder featureStrBuildr, string selectionName)
        {
            foreach (SelectionEntityObject selectionEntityObject in documentDictionary[documentName][selectionName])
            {
                // The proxy test comes first so that a proxy entry is compared with the proxy and
                // not with the part body.
                if (selectionEntityObject.entity is SurfaceBodyProxy)
                {
                    if ((SurfaceBodyProxy)selectionEntityObject.entity == surfaceBodyProxy)
                    {
                        if (((SurfaceBodyProxy)selectionEntityObject.entity).IsSolid)
                        { featureStrBuildr.Append("SelectionLevel: 3"); }
                        else
                        { featureStrBuildr.Append("SelectionLevel: 2"); }
                        featureStrBuildr.Append(Environment.NewLine);

                        featureStrBuildr.Append("BodySel: ");
                        featureStrBuildr.Append(bodyMin);
                    }
                }

                else if ((SurfaceBody)selectionEntityObject.entity == surfaceBody)
                {
                    if (((SurfaceBody)selectionEntityObject.entity).IsSolid)
                    { featureStrBuildr.Append("SelectionLevel: 3"); }
                    else
                    { featureStrBuildr.Append("SelectionLevel: 2"); }
                    featureStrBuildr.Append(Environment.NewLine);

                    featureStrBuildr.Append("BodySel: ");
                    featureStrBuildr.Append(bodyMin);
                }
            }


            if (featureStrBuildr.Length != 0)
            { selectionStrBuildr.Append(featureStrBuildr); }
            else
            { selectionStrBuildr.Clear(); }
        }

        /// <summary>
        /// Derives a body label from the smallest id of one entity kind in entityString, preferring
        /// vertices, then edges, then faces. E.g. "FaceId: 2 ... VertexId: 12 ... VertexId: 7"
        /// gives "BodyMinVertex$7", because any VertexId takes priority over FaceId. Ids are
        /// compared as integers, so 9 is less than 10. With no id of any kind the builder stays
        /// empty, and an id too large for Int32 makes Int32.Parse throw OverflowException.
        /// </summary>
        public static StringBuilder GetBodyMin(string entityString)
        {
            StringBuilder bodyMin = new StringBuilder();

            MatchCollection matchVert;
            MatchCollection matchEdge;
            MatchCollection matchFace;

            Match matchIds = Regex.Match(entityString, "FaceId: (\\d+).*?EdgeId: (\\d+).*?VertexId: (\\d+)", RegexOptions.Singleline);


            // These presence checks set the priority: edges are read only when there is no
            // VertexId, and faces only when there are neither vertex nor edge ids.
            if (Regex.IsMatch(entityString, "VertexId: (\\d+)"))
            {
                matchVert = Regex.Matches(entityString, "VertexId: (\\d+)");
                // Starts from the first match and keeps the smallest value seen in the loop.
                int tempMin = Int32.Parse(matchVert[0].Groups[1].Value);

                for (int i = 1; i < matchVert.Count; i++)
                {
                    if (Int32.Parse(matchVert[i].Groups[1].Value) < tempMin)
                    {
                        tempMin = Int32.Parse(matchVert[i].Groups[1].Value);
                    }
                }
                // Kind name, a dollar sign and the minimum, e.g. "BodyMinVertex$7".
                bodyMin.Append("BodyMinVertex");
                bodyMin.Append("$");
                bodyMin.Append(tempMin);
            }
            else if (Regex.IsMatch(entityString, "EdgeId: (\\d+)"))
            {
                // Same minimum search over EdgeId values, e.g. EdgeId 8 and EdgeId 3 give
                // "BodyMinEdge$3".
                matchEdge = Regex.Matches(entityString, "EdgeId: (\\d+)");
                int tempMin = Int32.Parse(matchEdge[0].Groups[1].Value);

                for (int i = 1; i < matchEdge.Count; i++)
                {
                    if (Int32.Parse(matchEdge[i].Groups[1].Value) < tempMin)
                    {
                        tempMin = Int32.Parse(matchEdge[i].Groups[1].Value);
                    }
                }
                bodyMin.Append("BodyMinEdge");
                bodyMin.Append("$");
                bodyMin.Append(tempMin);
            }
            else if (Regex.IsMatch(entityString, "FaceId: (\\d+)"))
            {
                // Same minimum search over FaceId values, reached only when the string holds no
                // vertex or edge id.
                matchFace = Regex.Matches(entityString, "FaceId: (\\d+)");
                int tempMin = Int32.Parse(matchFace[0].Groups[1].Value);

                for (int i = 1; i < matchFace.Count; i++)
                {
                    if (Int32.Parse(matchFace[i].Groups[1].Value) < tempMin)
                    {
                        tempMin = Int32.Parse(matchFace[i].Groups[1].Value);
                    }
                }
                bodyMin.Append("BodyMinFace");
                bodyMin.Append("$");
                bodyMin.Append(tempMin);
            }

            return bodyMin;
        }
    }

    #region Dictionary

    /// <summary>
    /// Maps a document name to the SelectionsDictionary holding its named selections. The Add
    /// overloads create the inner dictionary the first time a document name is used and otherwise
    /// pass the call on to it, and the class writes its own serialization data through
    /// ISerializable.
    /// </summary>
    [Serializable()]
    public class DocumentDictionary : Dictionary<string, SelectionsDictionary>, ISerializable
    {
        #region Constructor

        /// <summary>
        /// Keeps the SerializationInfo passed to the deserialization constructor.
        /// </summary>
        public SerializationInfo infoSaved;
        public DocumentDictionary() { }
        /// <summary>
        /// Creates the dictionary with one document holding one selection.
        /// </summary>
        public DocumentDictionary(string documentName, string selectionName, object selectionEntity)
        {
            this.Add(documentName, selectionName, selectionEntity);
        }

        /// <summary>
        /// Deserialization constructor; it passes the data to the base Dictionary constructor and
        /// keeps info in infoSaved.
        /// </summary>
        protected DocumentDictionary(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            this.infoSaved = info;
        }

        public override void OnDeserialization(object sender)
        {
        }
        #endregion //Constructor

        #region Serialization

        /// <summary>
        /// Writes the count under "DocumentCount" and each pair under "Item0", "Item1" and so on in
        /// enumeration order, e.g. two documents give DocumentCount 2, Item0 and Item1.
        /// </summary>
        public override void GetObjectData(SerializationInfo si, StreamingContext ctxt)
        {
            si.AddValue("DocumentCount", this.Count);

            int i = 0;
            foreach (KeyValuePair<string, SelectionsDictionary> kvp in this)
            {
                si.AddValue(string.Format("Item{0}", i), kvp, typeof(KeyValuePair<string, SelectionsDictionary>));

                i++;
            }
        }
        #endregion //Serialization

        #region Implementation of Interface methods

        /// <summary>
        /// Adds the selection under documentName, creating the document's SelectionsDictionary with
        /// that first selection when the name is new.
        /// </summary>
        public void Add(string documentName, string selectionName, object selectionEntity)
        {
            if (!this.ContainsKey(documentName))
            {
                SelectionsDictionary selectionsDict = new SelectionsDictionary(selectionName, selectionEntity);
                base.Add(documentName, selectionsDict);
            }
            else
                base[documentName].Add(selectionName, selectionEntity);
        }

        /// <summary>
        /// Same as the overload above, but takes an already built SelectionEntityObject.
        /// </summary>
        public void Add(string documentName, string selectionName, SelectionEntityObject selectionEntityObject)
        {
            if (!this.ContainsKey(documentName))
            {
                SelectionsDictionary selectionsDict = new SelectionsDictionary(selectionName, selectionEntityObject);
                base.Add(documentName, selectionsDict);
            }
            else
                base[documentName].Add(selectionName, selectionEntityObject);
        }



        /// <summary>
        /// Registers a selection name for the document without any entity.
        /// </summary>
        public void Add(string documentName, string selectionName)
        {
            if (!this.ContainsKey(documentName))
            {
                SelectionsDictionary selectionsDict = new SelectionsDictionary();
                selectionsDict.Add(selectionName);
                base.Add(documentName, selectionsDict);
            }
            else
                base[documentName].Add(selectionName);
        }

        /// <summary>
        /// The indexer throws KeyNotFoundException when documentName has no entry; removal within
        /// the document is left to SelectionsDictionary.
        /// </summary>
        public void Remove(string documentName, string selectionName, object selectionEntity)
        {
            base[documentName].Remove(selectionName, selectionEntity);
        }



        #endregion //Implementation of Interface methods
    }
    #endregion // Dictionary

}
