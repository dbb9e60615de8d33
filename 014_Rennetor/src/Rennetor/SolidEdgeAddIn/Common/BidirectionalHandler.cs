using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Rennetor.Bidirectional.Base;
using Rennetor.SolidEdgeAddIn.CADParameters;
using Rennetor.SolidEdgeAddIn.Selections;
using SolidEdgeConstants;
using SolidEdgeFramework;
using SolidEdgeGeometry;

namespace Rennetor.SolidEdgeAddIn.Common
{
    /// <summary>
    /// Answers the simulation side's requests from the running Solid Edge session: the active
    /// document's variables, geometry export, documents and units.
    /// </summary>
    public class BidirectionalHandler : BidirectionalBase
    {
        private readonly Application _application;

        public bool m_ObjectTypeFilterPoints = true;
        public bool m_ObjectTypeFilterCurves = true;
        public bool m_ObjectTypeFilterSurfaces = true;
        public bool m_ObjectTypeFilterSolids = true;
        public bool m_AssocFaces = true;
        public bool m_AssocEdges = true;
        public bool m_AssocVertices = true;

        public BidirectionalHandler(Application application)
        {
            _application = application;
        }

        /// <summary>Set by the add-in once it has created the handler; answers the parameter requests.</summary>
        public SEParameterHandler ParameterHandler { get; set; }

        private SolidEdgeDocument ActiveDocument
        {
            get { return _application.ActiveDocument as SolidEdgeDocument; }
        }

        private SolidEdgeDocument ActiveDocumentOrError()
        {
            var document = ActiveDocument;
            if (document == null)
                _lastError = "No_document_open_in_Solid_Edge";
            return document;
        }

        private static string DocumentName(SolidEdgeDocument document)
        {
            return document.FullName == "" ? document.Name : document.FullName;
        }

        private int Failed(string details)
        {
            _lastError = "Internal_error";
            _lastErrorDetails = details + '\0' + '\0';
            return 0;
        }

        /// <summary>
        /// Saves a copy of the active document as the geometry file, and writes for each exported
        /// body its id and material selection to cadIdsFile. Returns the geometry file; an empty
        /// list with the error set when there is nothing to export.
        /// </summary>
        public override List<string> exportModel3(string cadIdsFile, int needAllBodies)
        {
            _lastError = "";
            _lastErrorDetails = "";
            ResetTempFileGeneration();
            var files = new List<string>();
            var document = ActiveDocumentOrError();
            if (document == null)
                return files;

            var bodies = document.Bodies.Where(b => (needAllBodies != 0 || b.Visible) &&
                                                    (b.IsSolid ? m_ObjectTypeFilterSolids : m_ObjectTypeFilterSurfaces)).ToList();
            if (bodies.Count == 0)
            {
                _lastError = "The_Solid_Edge_document_contains_no_geometry";
                return files;
            }
            try
            {
                string geometryFile = Path.Combine(Path.GetTempPath(), "rennetor_se_" + _tempFileIndex++ + ".x_t");
                document.SaveCopyAs(geometryFile);
                if (!string.IsNullOrEmpty(cadIdsFile))
                    File.WriteAllText(cadIdsFile, BodySelections(bodies));
                files.Add(geometryFile);
            }
            catch (Exception e)
            {
                Failed("Export_failed: " + e.Message);
            }
            return files;
        }

        /// <summary>
        /// Per body: its id, then its material as a selection whose body part is the body's
        /// lowest associated entity.
        /// </summary>
        private string BodySelections(List<Body> bodies)
        {
            var text = new StringBuilder();
            for (int i = 0; i < bodies.Count; i++)
            {
                Body body = bodies[i];
                var entities = new StringBuilder();
                if (m_AssocVertices)
                    foreach (int id in body.Vertices) entities.AppendLine("VertexId:  " + id);
                if (m_AssocEdges)
                    foreach (int id in body.Edges) entities.AppendLine("EdgeId:  " + id);
                if (m_AssocFaces)
                    foreach (int id in body.Faces) entities.AppendLine("FaceId:  " + id);
                text.AppendLine("BodyId: " + body.Name);
                StringBuilder selection = new MaterialSelections().GetMaterialSelection(body.IsSolid ? 3 : 2, body.Material, i + 1);
                if (selection.Length > 0)
                    text.Append(selection).AppendLine(new EntityParsing().BodyMinParsing(entities).ToString());
            }
            return text.ToString();
        }

        public override List<string> exportModel2(string assocFileName)
        {
            return exportModel3(assocFileName, 1);
        }

        /// <summary>
        /// Name, unit and value of each parameter: the selected ones when inNames is null, else
        /// the named ones the document has. Null when no document is open.
        /// </summary>
        public override List<string> getParameterInfo(string[] inNames, ref string warning)
        {
            if (ActiveDocumentOrError() == null)
                return null;
            var result = new List<string>();
            var parameters = ParameterHandler.RetrieveParameterInfoListForCurrentDoc(inNames);
            foreach (Variable parameter in parameters)
            {
                result.Add(parameter.Name);
                result.Add(parameter.Units);
                result.Add(parameter.Value.ToString(CultureInfo.InvariantCulture));
            }
            if (parameters.Count == 0 && inNames == null)
                warning = "No_parameters_have_been_selected";
            return result;
        }

        /// <summary>Sets each named variable's formula; 1 when all were found, else 0.</summary>
        public override int setEquations(int nEquations, string[] names, string[] values)
        {
            if (ActiveDocumentOrError() == null)
                return 0;
            var missing = new List<string>();
            for (int i = 0; i < nEquations; i++)
            {
                if (!ParameterHandler.UpdateParameter(names[i], values[i]))
                    missing.Add(names[i]);
            }
            if (missing.Count == 0)
                return 1;
            _lastError = "Updating_parameters_failed";
            _lastErrorDetails = string.Join("\0", missing) + '\0' + '\0';
            return 0;
        }

        public override string queryFeatureType(string featStr)
        {
            var document = ActiveDocument;
            return featStr == "fileName" && document != null ? document.FullName : "";
        }

        /// <summary>The active document's path (its name when unsaved) and '\0'; null when none is open.</summary>
        public override string getActiveDocument(int oneWindow)
        {
            _lastError = "";
            var document = ActiveDocumentOrError();
            return document == null ? null : DocumentName(document) + '\0';
        }

        /// <summary>Brings the open document named document[0] (path or name) to the front; 1 when found.</summary>
        public override int selectDocument(int arrayLength, string[] document)
        {
            _lastError = "";
            foreach (SolidEdgeDocument open in _application.Documents)
            {
                if (string.Equals(open.FullName, document[0], StringComparison.OrdinalIgnoreCase) ||
                    string.Equals(open.Name, document[0], StringComparison.OrdinalIgnoreCase))
                {
                    open.Activate();
                    return 1;
                }
            }
            _lastError = "The_specified_document_is_not_open_in_Solid_Edge";
            return 0;
        }

        public override int openModel(string model)
        {
            try
            {
                _application.Documents.Open(model);
                return 1;
            }
            catch (Exception)
            {
                return Failed("Open_model_failed");
            }
        }

        /// <summary>Saves the active document, under filename when one is given.</summary>
        public override int saveModel(string filename)
        {
            var document = ActiveDocumentOrError();
            if (document == null)
                return 0;
            try
            {
                if (string.IsNullOrEmpty(filename))
                    document.Save();
                else
                    document.SaveAs(filename);
                return 1;
            }
            catch (Exception)
            {
                return Failed("Save_model_failed");
            }
        }

        public override int close()
        {
            var document = ActiveDocumentOrError();
            if (document == null)
                return 0;
            document.Close(false);
            return 1;
        }

        public override void quit()
        {
            _application.Quit();
        }

        /// <summary>Bit flags: 1 points, 2 curves, 4 surfaces, 8 solids.</summary>
        public override void setObjectTypeFilter(int objectTypeFilterFlag)
        {
            m_ObjectTypeFilterPoints = (objectTypeFilterFlag & 1) > 0;
            m_ObjectTypeFilterCurves = (objectTypeFilterFlag & 2) > 0;
            m_ObjectTypeFilterSurfaces = (objectTypeFilterFlag & 4) > 0;
            m_ObjectTypeFilterSolids = (objectTypeFilterFlag & 8) > 0;
        }

        /// <summary>Bit flags of the entities that the export associates: 1 vertices, 2 edges, 4 faces.</summary>
        public override void setAssocFlags(int assocFlags)
        {
            m_AssocVertices = (assocFlags & 1) > 0;
            m_AssocEdges = (assocFlags & 2) > 0;
            m_AssocFaces = (assocFlags & 4) > 0;
        }

        /// <summary>The active document's unit of type 1 (length) or 2 (angle); empty with the error set otherwise.</summary>
        public override string getGeomUnit(int type)
        {
            var document = ActiveDocumentOrError();
            if (document == null)
                return "";
            if (type != 1 && type != 2)
            {
                Failed("Getting_geometry_unit_failed");
                return "";
            }
            return document.UnitsOfMeasure[type == 1 ? UnitTypeConstants.igUnitDistance : UnitTypeConstants.igUnitAngle];
        }
    }
}
