using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Inventor;
using Rennetor.CadInterface.CADParameters;
using Rennetor.CadInterface.Geometry;
using Rennetor.CadInterface.Selections;
using Environment = System.Environment;

namespace Rennetor.CadInterface
{
    /// <summary>
    /// The link's work in Inventor: exports the bodies of the active document with their ids and
    /// selections, sets parameters, reports units, and opens, saves and closes documents. A
    /// success flag of 0 means done.
    /// </summary>
    public class AutomationInterface
    {
        public enum AutomationErrors
        {
            ALLISWELL = 0,
            DONEWITHWARNINGS = 1,
            FAILED = 2
        }

        private readonly Inventor.Application m_inventorApplication;

        public AutomationInterface(Inventor.Application inventorApplication)
        {
            m_inventorApplication = inventorApplication;
            HiddenBodiesToTransfer = new HashSet<SurfaceBody>();
        }

        /// <summary>
        /// Hidden bodies that are exported all the same (set by the one-window add-in).
        /// </summary>
        public HashSet<SurfaceBody> HiddenBodiesToTransfer { get; set; }

        /// <summary>
        /// Writes each body of the active document to "&lt;document&gt;_&lt;n&gt;.sat" beside
        /// cadIdsFile, and into cadIdsFile a block per body: its instance id "AAA&lt;n&gt;", file,
        /// face, edge and vertex ids (their transient keys), then its material and named
        /// selections. ids gets the instance ids joined with '§'. Without needAllBodies, hidden
        /// bodies are left out unless they are to be transferred.
        /// </summary>
        public void AnalyzeGeometry(out string ids, out int numIds, string cadIdsFile, int needAllBodies)
        {
            Document document = m_inventorApplication.ActiveDocument;
            string documentName = Utils.GetDocumentName(document);
            DocumentDictionary documentDictionary = SelectionUI.GetSelections(document) ?? Utils.RetrieveDocumentDictionaryFromFile(document) ?? new DocumentDictionary();
            bool materialSelections = !documentDictionary.ContainsKey(documentName) || documentDictionary[documentName].GenerateMaterialSelections;
            string folder = Path.GetDirectoryName(Path.GetFullPath(cadIdsFile));
            string unit = document.UnitsOfMeasure.GetStringFromType(document.UnitsOfMeasure.LengthUnits);

            List<string> instanceIds = new List<string>();
            StringBuilder text = new StringBuilder();
            text.Append("Version: 1").Append(Environment.NewLine);
            text.Append("LengthUnit: ").Append(unit).Append(Environment.NewLine);

            foreach (SurfaceBody body in Bodies(document))
            {
                if (needAllBodies == 0 && !body.Visible && !HiddenBodiesToTransfer.Contains(body))
                {
                    continue;
                }
                SurfaceBodyProxy proxy = body as SurfaceBodyProxy;
                SurfaceBody nativeBody = proxy != null ? proxy.NativeObject : body;
                int bodyNumber = instanceIds.Count + 1;
                string instanceName = "AAA" + bodyNumber;
                string bodyFile = Path.Combine(folder, string.Format("{0}_{1}.sat", Path.GetFileNameWithoutExtension(document.DisplayName), bodyNumber));
                body.DataIO.WriteDataToFile("ACIS SAT", bodyFile);

                GeomEntityDictionary bodyObj = new GeomEntityDictionary();
                StringBuilder entities = new StringBuilder();
                foreach (Face face in body.Faces)
                {
                    AppendId(entities, bodyObj, "FaceId: ", face.TransientKey, face);
                }
                foreach (Edge edge in body.Edges)
                {
                    AppendId(entities, bodyObj, "EdgeId: ", edge.TransientKey, edge);
                }
                foreach (Vertex vertex in body.Vertices)
                {
                    AppendId(entities, bodyObj, "VertexId: ", vertex.TransientKey, vertex);
                }
                string entityString = entities.ToString();

                text.Append("InstanceID: ").Append(instanceName).Append(Environment.NewLine);
                text.Append("File: ").Append(bodyFile).Append(Environment.NewLine);
                text.Append(entityString);
                if (materialSelections)
                {
                    StringBuilder material = MaterialSelections.GetMaterialSelection(document, body, instanceName, bodyNumber, entityString);
                    if (material.Length != 0)
                    {
                        text.Append(material).Append(Environment.NewLine);
                    }
                }
                if (documentDictionary.ContainsKey(documentName))
                {
                    text.Append(CustomSelections.GetCustomSelection(document, nativeBody, proxy, instanceName, bodyNumber, entityString,
                                                                    bodyObj, documentDictionary, documentName));
                }
                instanceIds.Add(instanceName);
            }

            System.IO.File.WriteAllText(cadIdsFile, text.ToString());
            ids = string.Join("§", instanceIds);
            numIds = instanceIds.Count;
        }

        private static void AppendId(StringBuilder entities, GeomEntityDictionary bodyObj, string label, int id, object entity)
        {
            entities.Append(label).Append(id).Append(Environment.NewLine);
            bodyObj[id] = entity;
        }

        /// <summary>
        /// A part's bodies, or the bodies of an assembly's leaf occurrences in its context.
        /// </summary>
        private static IEnumerable<SurfaceBody> Bodies(Document document)
        {
            List<SurfaceBody> bodies = new List<SurfaceBody>();
            PartDocument part = document as PartDocument;
            if (part != null)
            {
                foreach (SurfaceBody body in part.ComponentDefinition.SurfaceBodies)
                {
                    bodies.Add(body);
                }
                return bodies;
            }
            foreach (ComponentOccurrence occurrence in ((AssemblyDocument)document).ComponentDefinition.Occurrences.AllLeafOccurrences)
            {
                foreach (SurfaceBody body in occurrence.SurfaceBodies)
                {
                    bodies.Add(body);
                }
            }
            return bodies;
        }

        /// <summary>
        /// Names and values are '§'-joined lists of the same length. A name that the document
        /// lacks is skipped with a warning; none found, or a value that is refused, fails.
        /// </summary>
        public void UpdateEquation(string names, string values, out int foundFlag)
        {
            Document document = m_inventorApplication.ActiveDocument;
            string[] nameList = names.Split('§');
            string[] valueList = values.Split('§');
            int found = 0;
            try
            {
                for (int i = 0; i < nameList.Length; i++)
                {
                    Parameter parameter = InventorParameterhandler.FindParameter(document, nameList[i]);
                    if (parameter != null)
                    {
                        parameter.Expression = valueList[i];
                        found++;
                    }
                }
                document.Update();
            }
            catch (Exception)
            {
                foundFlag = (int)AutomationErrors.FAILED;
                return;
            }
            if (found == 0)
            {
                foundFlag = (int)AutomationErrors.FAILED;
            }
            else
            {
                foundFlag = (int)(found == nameList.Length ? AutomationErrors.ALLISWELL : AutomationErrors.DONEWITHWARNINGS);
            }
        }

        /// <summary>
        /// type 1 gives the document's length unit, 2 its angle unit.
        /// </summary>
        public void getGeomunit(int type, out string unit, out int success)
        {
            unit = "";
            success = 1;
            Document document = m_inventorApplication.ActiveDocument;
            if (document == null || (type != 1 && type != 2))
            {
                return;
            }
            UnitsOfMeasure units = document.UnitsOfMeasure;
            unit = units.GetStringFromType(type == 1 ? units.LengthUnits : units.AngleUnits);
            success = 0;
        }

        public void OpenModel(string model, int options, out int success)
        {
            success = Run(() => m_inventorApplication.Documents.Open(model, true));
        }

        /// <summary>
        /// Saves the active document, under filename when it names another file.
        /// </summary>
        public void SaveModel(string filename, out int success)
        {
            Document document = m_inventorApplication.ActiveDocument;
            if (document == null)
            {
                success = 1;
                return;
            }
            success = Run(() =>
            {
                if (string.IsNullOrEmpty(filename) || filename == document.FullFileName)
                {
                    document.Save();
                }
                else
                {
                    document.SaveAs(filename, false);
                }
            });
        }

        /// <summary>
        /// Closes the active document without saving it.
        /// </summary>
        public void Close(out int success)
        {
            Document document = m_inventorApplication.ActiveDocument;
            success = document == null ? 1 : Run(() => document.Close(true));
        }

        public void Quit(out int success)
        {
            success = Run(() => m_inventorApplication.Quit());
        }

        private static int Run(Action action)
        {
            try
            {
                action();
                return 0;
            }
            catch (Exception)
            {
                return 1;
            }
        }
    }
}
