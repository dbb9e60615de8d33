using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Globalization;
using Rennetor.LiveLink.AutoCAD.Interfaces;

namespace Rennetor.LiveLink.AutoCAD.Bridge
{
    /// <summary>
    /// Operation class for AutoCAD. Implement useful functions of the interface
    /// requested by the RENNETOR server. The generic implementation uses interfaces
    /// to allow loose coupling.
    /// </summary>
    [System.ComponentModel.Composition.InheritedExport(typeof(BridgeOperations))]
    public abstract class BridgeOperations : AbstractRennetorBridgeOperations
    {
        /// <summary>
        ///  Enum type angular = 2.
        /// </summary>
        private readonly int _GeometricAngularUnit = 2;
        /// <summary>
        /// Numbers sent to the server always use the invariant culture, so 1.5 stays "1.5" on a
        /// system that writes "1,5".
        /// </summary>
        NumberFormatInfo _InvariantNumberFormat = CultureInfo.InvariantCulture.NumberFormat;
        /// <summary>
        /// These filters are static, so every bridge instance shares them; a change made through
        /// one release's endpoint applies to all.
        /// </summary>
        public static bool _ObjectTypeFilterPoints = true;
        public static bool _ObjectTypeFilterCurves = true;
        public static bool _ObjectTypeFilterSurfaces = true;
        public static bool _ObjectTypeFilterSolids = true;


        /// <summary>
        /// Association flag for vertices.
        /// </summary>
        private bool _AssocFlagVertices = true;

        /// <summary>
        /// Association flag for edges.
        /// </summary>
        private bool _AssocFlagEdges = true;

        /// <summary>
        /// Association flag for faces.
        /// </summary>
        private bool _AssocFlagFaces = true;

        /// <summary>
        /// True if the bridge is in "test mode.
        /// </summary>
        private static bool m_IsInTestMode = false;

        /// <summary>
        /// True if a specified document is used in the getActiveDocument method
        /// </summary> 
        public static bool _IsSpecifiedDocument = false;

        /// <summary>
        /// Protected constructor to disallow creation of this object.
        /// </summary>
        /// <param name="transactionManager">The transaction manager implementation
        /// used to interact with AutoCAD.</param>
        /// <param name="stateManager">The state manager implementation
        /// used to track when the external program is closed.</param>
        protected BridgeOperations(ITransactionManager transactionManager,
                                   IStateManager stateManager)
        {
            _TransactionManager = transactionManager;
            _StateManager = stateManager;
        }

        /// <summary>
        /// Instantiate the server between the CAD and RENNETOR Desktop.
        /// </summary>
        public virtual void StartBridge () { }



        protected NumberFormatInfo InvariantNumberFormat
        {
            get
            {
                return _InvariantNumberFormat;
            }
        }

        /// <summary>
        /// Whether the bridge is or is not open.
        /// </summary>
        private bool _IsRennetorBridgeOpen;
        /// <summary>
        /// Set only after the service starts, and cleared when the CAD program closes, so
        /// StartBridge can open it again.
        /// </summary>
        protected bool IsRennetorBridgeOpen
        {
            get
            {
                return this._IsRennetorBridgeOpen;
            }
            set
            {
                _IsRennetorBridgeOpen = value;
            }
        }

        /// <summary>
        /// Register interesting events, such as when the program is closed
        /// or a property of the transaction manager changes.
        /// </summary>
        protected void RegisterEvents() 
        { 
            this._StateManager.ExternalModelProgramClose += this.OnExternalCadProgramClose; 
            this._TransactionManager.PropertyChanged += OnPropertyChanged;
        }

        /// <summary>
        /// Close the service host and unregister the events when the
        /// program is closed.
        /// </summary>
        public override void OnExternalCadProgramClose(object sender,
                                                        EventArgs e)
        {
            // The flag is cleared and handlers removed after the host closes, so a later
            // StartBridge registers each handler once and does not double it.
            this.CloseServiceHost();
            this._IsRennetorBridgeOpen = false;
            DeregisterEvents();
        }

        private void DeregisterEvents()
        {
            this._StateManager.ExternalModelProgramClose -= this.OnExternalCadProgramClose;
            this._TransactionManager.PropertyChanged -= OnPropertyChanged;
        }

        /// <summary>
        /// Export model geometry to the LiveLink for AutoCAD bridge.
        /// </summary>
        /// <param name="assocFileName">Name of the file used to export 
        /// association information
        /// to when the server does not support returning file contents.</param>
        /// <returns> List of bodies sent back to the RENNETOR server.</returns>
        public override List<string> exportModel2(string assocFileName)
        {
            IEnumerable<string> result;

            result = _TransactionManager.GetGeometry(assocFileName, 
                                                    _AssocFlagFaces, 
                                                    _AssocFlagEdges, 
                                                    _AssocFlagVertices,
                                                    _ObjectTypeFilterSolids,
                                                    _ObjectTypeFilterSurfaces,
                                                    _ObjectTypeFilterCurves,
                                                    _ObjectTypeFilterPoints);
            // Clears the selectDocument flag, so the object type filter can be changed again after
            // an export.
            _IsSpecifiedDocument = false;
            // The "as" cast yields null when the transaction manager returns an enumerable that is
            // not a List.
            return result as List<string>;
        }

        /// <summary>
        /// Export model geometry to the LiveLink for AutoCAD bridge.
        /// </summary>
        /// <param name="cadIdsFile">Name of the file used to export 
        /// association information.</param>
        /// <param name="needAllBodies">Not used.</param>
        /// <returns> List of bodies sent back to the RENNETOR server.</returns>
        public override List<string> exportModel3(string cadIdsFile, 
                                  int    needAllBodies)
        {
            // needAllBodies has no effect; the call is the same as exportModel2.
            return exportModel2(cadIdsFile);
        }

        /// <summary>
        /// Inform the RENNETOR server about what parameters are in use in the
        /// AutoCAD project.
        /// </summary>
        /// <param name="inNames">Names of the requested parameters.
        /// If null, all parameters are requested.</param>
        /// <param name="warning">Set when no parameters are found.</param>
        /// <returns>Names, units and values of the parameters sent to the RENNETOR server.</returns>
        public override List<string> getParameterInfo(
                                     string[] inNames,
                                     ref  string warning)
        {
            IEnumerable<IParameterEntity> parameters = null;

            parameters = _TransactionManager.GetSelectedParameters(inNames);

            List<string> messageList = new List<string>(); 

            // Null means nothing was selected, which differs from a non-empty selection where no
            // name matched.
            if(parameters == null)
            {
                warning = "no parameters selected";
                return messageList;
            }

            // The message is flat, three entries per parameter: name, unit, expression.
            messageList = CreateParametersMessage(inNames, parameters);

            if (messageList.Count == 0)
            {
                warning = "no matching parameters";
            }

            return messageList;
        }

        private List<string> CreateParametersMessage(string[] inNames, IEnumerable<IParameterEntity> parameters)
        {
            List<string> result = new List<string>();
            // A null name list sends every parameter; otherwise only parameters whose names appear
            // in the list.
            if (inNames == null)
            {
                parameters.ToList().ForEach(x => {
                    result.Add(x.Name);
                    result.Add(x.RennetorUnit);
                    result.Add(string.Format(_InvariantNumberFormat, "{0}", x.RennetorExpression)); 
                } );
            }
            else
            {
                // ToDictionary throws ArgumentException if inNames holds the same name twice, or a
                // null name.
                Dictionary<string, string> paramnames = inNames.ToDictionary(x => x, x => x);
                parameters.ToList().ForEach(x => {
                    if (paramnames.ContainsKey(x.Name))
                    {
                        result.Add(x.Name);
                        result.Add(x.RennetorUnit);
                        result.Add(string.Format(_InvariantNumberFormat, "{0}", x.RennetorExpression));
                    }} );
            }
            return result;
        }

        /// <summary>
        /// Answer a query about the document in AutoCAD. Only "getFileName"
        /// is supported.
        /// </summary>
        /// <param name="featStr">The query.</param>
        /// <returns>The file name, or an empty string.</returns>
        public override string queryFeatureType(string featStr)
        {
            switch (featStr)
            {
                case "getFileName":
                    return _TransactionManager.GetFileName();
                default:
                    {
                        return string.Empty;
                    }
            }
        }

        /// <summary>
        /// Synchronize parameter with the RENNETOR server.
        /// </summary>
        /// <param name="nEquations">Number of elements in the parameters array.</param>
        /// <param name="names"> array containing parameter names or null.</param>
        /// <param name="values"> array containing parameter values or null.</param>
        /// <returns>1 if the parameter was set.</returns>
        public override int setEquations(int      nEquations, 
                                        string[] names, 
                                        string[] values)
        {
            // Always returns 1, even when nothing is set; nEquations is not read.
            int success = 1;

            // Parameters are set only when both arrays are non-empty; their lengths are not
            // compared here.
            if (names != null && names.Length > 0 && values != null && values.Length > 0)
            {
                _TransactionManager.SetParameters(names, values);
            }
            return success;
        }

        /// <summary>
        /// Close the current document.
        /// </summary>
        public override int  close()
        {
            // Test mode ends on close, so the next openModel without "?" uses normal mode again.
            m_IsInTestMode = false;
            return _TransactionManager.CloseFile();
        }

        /// <summary>
        /// When the "?" is added at the beginning of the document name used 
        /// from RENNETOR, the bridge is said to be in "test mode" and a specified 
        /// document can be used. If not, the current document in AutoCAD is used.
        /// </summary>
        /// <param name="model"></param>
        /// <returns>1 if the model was opened.</returns>
        public override int openModel(string model)
        {
            // Every "?" in the name is removed, not only a leading one, and the mode stays on
            // until close. A null model throws here.
            if (model.Contains("?"))
            {
                model = model.Replace("?", "");
                m_IsInTestMode = true;
            }
            return _TransactionManager.OpenFile(model);
        }

        /// <summary>
        /// Close AutoCAD.
        /// </summary>
        public override void quit()
        {
            _TransactionManager.CloseProgram();
        }

        /// <summary>
        /// Save the active document in AutoCAD.
        /// </summary>
        /// <param name="filename">The name of the file.</param>
        /// <returns>1 if the file was saved.</returns>
        public override int saveModel(string filename)
        {
		    return _TransactionManager.SaveFile(filename);
        }

        /// <summary>
        /// Setup the object type filter used when the geometry is exported
        /// from AutoCAD to RENNETOR.
        /// </summary>
        /// <param name="objectTypeFilterFlag">Bitmask for point, curve, surface, and solid
        /// objects.
        /// </param>
        public override void setObjectTypeFilter(int objectTypeFilterFlag)
        {
            try
            {
                // After selectDocument the filter is held until the next export clears the flag,
                // so any filter sent in between is ignored.
                if (!_IsSpecifiedDocument)
                {
                    // Bit 1 is points, 2 curves, 4 surfaces, 8 solids; for example 10 (8 + 2)
                    // keeps solids and curves only.
                    _ObjectTypeFilterPoints = (objectTypeFilterFlag & 1) > 0;
                    _ObjectTypeFilterCurves = (objectTypeFilterFlag & 2) > 0;
                    _ObjectTypeFilterSurfaces = (objectTypeFilterFlag & 4) > 0;
                    _ObjectTypeFilterSolids = (objectTypeFilterFlag & 8) > 0;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Setup the flags used when geometry is exported from AutoCAD to RENNETOR.
        /// </summary>
        /// <param name="assocFlags">Bits to specify what association flags to export.
        /// Bit 1 is the vertices flag, bit 2 is the edges flag, and bit 3 the faces flag.
        /// </param>
        public override void setAssocFlags(int assocFlags)
        {
            try
            {
                // Bit 1 is vertices, 2 edges, 4 faces; for example 5 exports vertex and face
                // associations but no edges.
                _AssocFlagVertices = (assocFlags & 1) > 0;
                _AssocFlagEdges    = (assocFlags & 2) > 0;
                _AssocFlagFaces    = (assocFlags & 4) > 0;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Type 2 asks for the angular unit; every other value, including unknown ones, gets the
        /// length unit.
        /// </summary>
        public override string getGeomUnit(int type)
        {
            string unit = string.Empty;

            if (type == _GeometricAngularUnit)
            {
                unit = _TransactionManager.GetAngularUnit();
            }
            else
            {
                unit = _TransactionManager.GetLengthUnit();
            }
            return unit;
        }

        /// <summary>
        /// Return the name of the document used in AutoCAD, terminated by a null character.
        /// </summary>
        /// <param name="oneWindow">1 if one window is used, 0 if multiple windows are used.</param>
        /// <returns>The name of a document.</returns>
        public override string getActiveDocument(int oneWindow)
        {
            _lastError = "";
            string activeDocument = "";
            if (!m_IsInTestMode)
            {
                // The name ends in a null character; in test mode the document name is used
                // instead of the file name.
                activeDocument = _TransactionManager.GetFileName() + '\0';
            }
            else
            {
                activeDocument = _TransactionManager.GetDocumentName() + '\0';
            }
            
            // An empty name leaves only the terminator, which means no document is open; null is
            // returned and the error is set.
            if (activeDocument == "\0")
            {
                _lastError = "No_document_open_in_AutoCAD";
                return null;
            }
            return activeDocument;
        }

        /// <summary>
        /// Return 1 if a specified document is open in AutoCAD.
        /// Return 0 if a specified document is not open in AutoCAD.
        /// </summary>
        /// <param name="arrayLength">The length of the array containing the document names.</param>
        /// <param name="document">The document name.</param>
        /// <returns>1 if the document is open, else 0.</returns>
        public override int selectDocument(int arrayLength, string[] document)
        {
            // Set first, even when the call fails, so the object type filter is held until the
            // next export.
            _IsSpecifiedDocument = true;
            _lastError = "";
            int returnValue = 0;

            // Fails early with no document open, before document is read, so a null array only
            // throws when a document is open.
            if (_TransactionManager.GetFileName() == "")
            {
                _lastError = "No_document_open_in_AutoCAD";
                returnValue = 0;
                return returnValue;
            }

            // Outside test mode a name matches if it equals the open file name or is part of it,
            // ignoring case; an empty string is part of every name and so always matches.
            if (document.Length > 0 && !m_IsInTestMode)
            {
                if (string.Equals(document[0], _TransactionManager.GetFileName(),
                    StringComparison.CurrentCultureIgnoreCase) ||
                    _TransactionManager.GetFileName().ToLower().Contains(document[0].ToLower()))
                {
                    returnValue = 1;
                    return returnValue;
                }
            }

            // In test mode only an exact match of the file name, ignoring case, counts, and no
            // other document is activated.
            if (document.Length > 0 && m_IsInTestMode) 
            {
                if (string.Equals(document[0], _TransactionManager.GetFileName(),
                StringComparison.CurrentCultureIgnoreCase))
                {
                    returnValue = 1;
                }
            }
            else if (document.Length > 0 &&
                _TransactionManager.IsDocumentOpen(document[0], m_IsInTestMode) && 
                _TransactionManager.ActivateSpecifiedDocument(document[0], m_IsInTestMode))
            {
                returnValue = 1;
            }
            else
            {
                // An empty array also ends here and reports the document as not open.
                _lastError = "The_specified_document_is_not_open_in_AutoCAD";
            }
            return returnValue;
        }

        public string LastError 
        {
            get 
            {
                return this._lastError;
            }
            set 
            {
                this._lastError = value;
            }
        }

        public string LastErrorDetails
        {
            get
            {
                return this._lastErrorDetails;
            }
            set
            {
                this._lastErrorDetails = value;
            }
        }

        public string LastWarnings
        {
            get
            {
                return this._lastWarnings;
            }
            set
            {
                this._lastWarnings = value;
            }
        }
        private ITransactionManager _TransactionManager;
        public ITransactionManager TransactionManager
        {
            get
            {
                return _TransactionManager;
            }
        }

        private IStateManager _StateManager;
        public IStateManager StateManager
        {
            get
            {
                return _StateManager;
            }
        }

        /// <summary>
        /// Copies error and warning text from the transaction manager when it reports a change, so
        /// the bridge holds the latest values.
        /// </summary>
        public void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e != null)
            {
                switch(e.PropertyName)
                {
                    case "LastError": LastError   = _TransactionManager.LastError; break;
                    case "LastErrorDetails": LastErrorDetails = _TransactionManager.LastErrorDetails; break;
                    case "LastWarnings": LastWarnings = _TransactionManager.LastWarnings; break;
                }
            }
        }
    }
}
