/*
 * Connects the Inventor add-in to the bidirectional service base class. The constructor stores the
 * Inventor application and the automation interface, sets the locale, builds the parameter UI and
 * the two handling helpers that receive it, and only then starts the named-pipe service. The
 * overrides answer service requests by reading the active or a named open document, or by
 * delegating to the automation interface. They report failure through the error, details and
 * warning fields inherited from the base, and return empty results or 0 rather than throwing. The
 * static test-mode flag is set by openModel and cleared by a successful close. While it is set,
 * document names are read from DisplayName instead of FullFileName in selectDocument,
 * GetDocumentFromFileName and getActiveDocument.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using Rennetor.Bidirectional.Base;
using Rennetor.CadInterface.CADParameters;
using Rennetor.CadInterface.Selections;
using Rennetor.LiveLink.Inventor.BidirectionalOneWindowShared.Logging;
using Inventor;

namespace Rennetor.CadInterface
{
    using BidirectionalBase = Rennetor.Bidirectional.Base.BidirectionalBase;

    /// <summary>
    /// Each override follows one reporting convention: failure stores an error key through
    /// setLastError and, for automation failures, a details text ending in two null characters,
    /// then returns "", 0, null or an empty list.
    /// </summary>
    internal class BidirectionalHandler: BidirectionalBase
    {
        /// <summary>
        /// Performs geometry analysis, equation updates and open, save, close and quit; each call
        /// reports through out parameters where 0 means success (AnalyzeGeometry excepted, which
        /// returns IDs).
        /// </summary>
        private AutomationInterface m_automationInterface;

        /// <summary>
        /// Static, so every handler shares one application reference, and each constructed handler
        /// overwrites it.
        /// </summary>
        public static Inventor.Application m_inventorApplication;

        /// <summary>
        /// Supplies the modeling document name that getActiveDocument looks up when asked for the
        /// one-window document.
        /// </summary>
        internal OneWindowHandling oneWindowHandling;

        private readonly ApplicationsHandling applicationsHandling;

        /// <summary>
        /// Holds the ParameterHandler used by getParameterInfo and by the one-window methods below.
        /// </summary>
        public ParameterUI ParameterUi { get; private set; }
        public SelectionUI selectionUI { get; private set; }
        private ILogHandler LogHandler { get; set; }

        /// <summary>
        /// These four flags start true and are overwritten together by setObjectTypeFilter from one
        /// bitmask.
        /// </summary>
        public bool m_ObjectTypeFilterPoints = true;
        public bool m_ObjectTypeFilterCurves = true;
        public bool m_ObjectTypeFilterSurfaces = true;
        public bool m_ObjectTypeFilterSolids = true;
        /// <summary>
        /// exportModel3 appends exception text here only if this folder already exists; nothing
        /// here creates it.
        /// </summary>
        public string _debugFolder = @"C:\RennetorTemp";
        public string _debugFileName = "Inventor_debug_output.txt";

        /// <summary>
        /// Static and shared by all handlers; it is set when openModel receives a name containing
        /// '?' and stays set until close succeeds, even if the open itself fails.
        /// </summary>
        private static bool m_InTestMode = false;

        /// <summary>
        /// The order matters: the application must be stored before SetLocale reads its
        /// LanguageCode, ParameterUi must exist before the two helpers that take it, and the locale
        /// must be set before the service message is localized.
        /// </summary>
        public BidirectionalHandler(Inventor.Application inventorApplication,
                                    AutomationInterface automationInterface,
                                    string addInCLSIDString,
                                    object addin,
                                    ILogHandler logHandler)
        {
            LogHandler = logHandler;
            m_inventorApplication = inventorApplication;
            m_automationInterface = automationInterface;

            // The root directory's full path is handed to both the one-window and the applications
            // helper.
            DirectoryInfo rennetorRootDir = GetRENNETORRoot();

            // CultureInfo.GetCultureInfo throws for an unknown culture name, so an unrecognized
            // LanguageCode stops construction here, before any UI or service is created.
            LocalizationHelper.SetLocale(System.Globalization.CultureInfo.GetCultureInfo(m_inventorApplication.LanguageCode));

            ParameterUi = new ParameterUI(m_inventorApplication, addInCLSIDString, addin);
            oneWindowHandling = new OneWindowHandling(m_inventorApplication, addInCLSIDString, ParameterUi, rennetorRootDir.FullName,
                                                      LogHandler, m_inventorApplication.FileUIEvents,
                                                      addin);
            applicationsHandling = new ApplicationsHandling(m_inventorApplication, addInCLSIDString, ParameterUi,
                                                            rennetorRootDir.FullName, LogHandler);
            // Started last, after every helper field is assigned; the final argument is the
            // localized text looked up by key, which is why the locale is set first.
            StartBidirectionalService("net.pipe://pipe/com.rennetor.bidirectional.llinv.53", "llinv", false,
                                      LocalizationHelper.Localize("LiveLink_for_RENNETOR_detected_that_another_instance_of_the_CAD_program_could_be_running"));
        }

        #region Public interface for One-Window features

        /// <summary>
        /// Installs the given handler, then resets the UI state with the same second argument that
        /// InitializeParameterSelection passes, but with false as the first.
        /// </summary>
        public void SetActiveParameterListHandler(object activeParameterListHandler)
        {
            ParameterUi.ParameterHandler.SetActiveParameterListHandler(activeParameterListHandler);
            ParameterUi.SetState(false, true);
        }

        /// <summary>
        /// Returned as object; callers must cast it back to the handler type themselves.
        /// </summary>
        public object GetParameterListHandler()
        {
            return ParameterUi.ParameterHandler;
        }

        /// <summary>
        /// The flag is passed straight through as the first argument of SetState.
        /// </summary>
        public void InitializeParameterSelection(bool isHighestLiveLinkVersion)
        {
            ParameterUi.SetState(isHighestLiveLinkVersion, true);
        }

        #endregion Public interface for One-Window features

        #region Concrete methods implementation from BidirectionalBase

        /// <summary>
        /// Clears the previous error, runs geometry analysis on the active document and returns the
        /// CAD IDs it reports, split on '§'. An analysis exception, no open document or an empty ID
        /// string all yield an empty list with an error key set, never null.
        /// </summary>
        public override List<string> exportModel3(string cadIdsFile, int needAllBodies)
        {
            Stopwatch stopWatchForExportModel = new Stopwatch();
            stopWatchForExportModel.Start();

            // Cleared first, so a successful call does not report an error left by an earlier
            // request.
            _lastError = "";
            _lastErrorDetails = "";

            ResetTempFileGeneration();

            List<string> cadIdList = new List<string>();
            string IDs = "";
            int numIDs;

            // No active document: the list is returned empty and the analysis is not attempted.
            Inventor._Document aDoc = m_inventorApplication.ActiveDocument;
            if (aDoc == null)
            {
                setLastError("No_document_open_in_Inventor");
                return cadIdList;
            }

            try
            {
                // needAllBodies and the IDs file path are passed through unchanged; exportModel2
                // always passes 1 here.
                m_automationInterface.AnalyzeGeometry(out IDs, out numIDs, cadIdsFile, needAllBodies);
            }
            catch (System.Exception ex)
            {
                setLastError("Internal_error");
                // Every analysis exception is reported with the same key and details text,
                // whatever its cause.
                _lastErrorDetails = "Unsupported geometry detected.\0\0";

                // Writing the debug file is best effort; any failure while appending is caught and
                // dropped, so the analysis error set above is what the caller sees.
                try
                {
                    if (_debugFolder != null && _debugFileName != null)
                    {
                        if (Directory.Exists(_debugFolder))
                        {
                            // One line per failure: long date, comma, long time, colon, then the
                            // exception text and its stack trace.
                            File.AppendAllText(_debugFolder + "\\" + _debugFileName,
                                                       DateTime.Now.ToLongDateString() + "," +
                                                           DateTime.Now.ToLongTimeString() + ": " + ex + " " +
                                                           ex.StackTrace + "\r\n");
                        }
                    }
                }
                catch (System.Exception)
                {

                }

                return cadIdList;
            }

            // Only an exactly empty string counts as no geometry; a non-empty string is split even
            // if it yields empty IDs.
            if (IDs == "")
            {
                setLastError("The_Inventor_document_contains_no_geometry");
                return cadIdList;
            }

            char delimeter = '§';
            // For example "id1§id2§id3" gives three IDs; String.Split keeps empty entries, so
            // "id1§" gives "id1" and "".
            string[] values = IDs.Split(delimeter);

            foreach (string cadId in values)
            {
                cadIdList.Add(cadId);
            }

            stopWatchForExportModel.Stop();
            return cadIdList;
        }

        /// <summary>
        /// Returns a flat list of triples, name then unit then value, for each parameter. For
        /// example a parameter d0 in mm with value 10 adds "d0", "mm", "10", and a unitless one
        /// (unit "ul") adds "n", "", "3". Without an active document it returns null, unlike the
        /// empty lists returned elsewhere.
        /// </summary>
        public override List<string> getParameterInfo(string[] inNames, ref string warning)
        {
            List<string> result = new List<string>();

            // Any exception is caught below and the triples collected so far are returned, with no
            // error key set.
            try
            {
                Document d = m_inventorApplication.ActiveDocument;
                if (d == null)
                {
                    setLastError("No_document_open_in_Inventor");
                    return null;
                }

                List<CADParameterHandler.ParameterWrapper> infoList;
                // A null name array takes the no-argument retrieval; a given array is looked up
                // with the extra flag set to true.
                if (inNames == null)
                {
                    infoList = ParameterUi.ParameterHandler.RetrieveParameterInfoListForCurrentDoc();
                }
                else
                {
                    infoList = ParameterUi.ParameterHandler.RetrieveParameterInfoListForCurrentDoc(inNames, true);
                }
                if (infoList.Count != 0)
                {
                    foreach (CADParameterHandler.ParameterWrapper par in infoList)
                    {
                        result.Add(par.Name);
                        // The unit "ul" is sent as an empty string; every other unit is passed
                        // through as is.
                        if (par.Unit == "ul")
                        {
                            result.Add("");
                        }
                        else
                        {
                            result.Add(par.Unit);
                        }
                        result.Add(par.Value);
                    }
                }
                else
                {
                    // The warning is only set for the no-argument retrieval; a named lookup that
                    // finds nothing returns an empty list with no warning.
                    if (inNames == null)
                    {
                        warning = "No_parameters_have_been_selected";
                    }
                }
            }
            catch (System.Exception ex)
            {

            }
            return result;
        }

        public override void setAssocFlags(int assocFlags)
        {
        }

        /// <summary>
        /// Bit 1 selects points, 2 curves, 4 surfaces and 8 solids. For example 5 (binary 0101)
        /// turns points and surfaces on and curves and solids off; higher bits are ignored.
        /// </summary>
        public override void setObjectTypeFilter(int objectTypeFilterFlag)
        {
            try
            {
                this.m_ObjectTypeFilterPoints = ((objectTypeFilterFlag & 1) > 0);
                this.m_ObjectTypeFilterCurves = ((objectTypeFilterFlag & 2) > 0);
                this.m_ObjectTypeFilterSurfaces = ((objectTypeFilterFlag & 4) > 0);
                this.m_ObjectTypeFilterSolids = ((objectTypeFilterFlag & 8) > 0);
            }
            catch (System.Exception e)
            {
                setLastError("Internal_error");
                _lastErrorDetails = "An Exception occured in the LiveLink" + '\0' + '\0';
            }
        }

        /// <summary>
        /// Same split on '§' as exportModel3, but needAllBodies is always 1, earlier errors are not
        /// cleared, temp file generation is not reset, and an exception from AnalyzeGeometry is not
        /// caught here but reaches the caller.
        /// </summary>
        public override List<string> exportModel2(string assocFilename)
        {
            List<string> cadIdList = new List<string>();
            string IDs = "";
            int numIDs;

            Inventor._Document aDoc = m_inventorApplication.ActiveDocument;
            if (aDoc == null)
            {
                setLastError("No_document_open_in_Inventor");
                return cadIdList;
            }

            m_automationInterface.AnalyzeGeometry(out IDs, out numIDs, assocFilename, 1);

            if (IDs == "")
            {
                setLastError("The_Inventor_document_contains_no_geometry");
                return cadIdList;
            }

            char delimeter = '§';
            string[] values = IDs.Split(delimeter);

            foreach (string cadId in values)
            {
                cadIdList.Add(cadId);
            }

            return cadIdList;
        }

        /// <summary>
        /// Two null characters are appended, so setLastWarnings("") stores two null characters and
        /// nothing else.
        /// </summary>
        public void setLastWarnings(string lastWarning)
        {
            _lastWarnings = lastWarning + '\0' + '\0';
        }

        /// <summary>
        /// Stores only the key; the details field is left as it is, so callers set details
        /// separately after this call.
        /// </summary>
        public void setLastError(string lastError)
        {
            _lastError = lastError;
        }

        /// <summary>
        /// Joins the first nEquations names and values with '§' and sends them in one update. For
        /// example names {"a","b"} with values {"1","2"} give "a§b" and "1§2". Returns 1 on success
        /// or with warnings, else 0. Both arrays must hold at least nEquations entries.
        /// </summary>
        public override int setEquations(int nEquations, string[] names, string[] values)
        {
            int foundFlag;
            string nameString = "";
            string valueString = "";

            Inventor._Document aDoc = m_inventorApplication.ActiveDocument;
            if (aDoc == null)
            {
                setLastError("No_document_open_in_Inventor");
                return 0;
            }


            // Zero equations succeed at once with empty warnings, and the automation interface is
            // not called.
            if (nEquations == 0)
            {
                setLastWarnings("");
                return 1;
            }
            // Every entry except the last is followed by '§'; the last is appended after the loop,
            // so no trailing delimiter is sent.
            for (int i = 0; i < nEquations - 1; i++)
            {
                nameString = nameString + names[i] + "§";
                valueString = valueString + values[i] + "§";
            }

            nameString += names[nEquations - 1];
            valueString += values[nEquations - 1];
            m_automationInterface.UpdateEquation(nameString, valueString, out foundFlag);

            // Success with warnings is treated exactly like full success; no warning text is
            // stored here, and every other code becomes a failure.
            switch (foundFlag)
            {
                case (int)AutomationInterface.AutomationErrors.DONEWITHWARNINGS:
                    return 1;
                case (int)AutomationInterface.AutomationErrors.ALLISWELL:
                    return 1;
                default:
                    setLastError("Updating_parameters_failed");
                    return 0;
            }
        }

        /// <summary>
        /// A non-zero success code means failure: the unit is discarded and "" is returned with the
        /// error set.
        /// </summary>
        public override string getGeomUnit(int type)
        {
            string unit;
            int success;
            m_automationInterface.getGeomunit(type, out unit, out success);

            if (success != 0)
            {
                setLastError("Internal_error");
                _lastErrorDetails = "Getting_geometry_unit_failed" + '\0' + '\0';
                return "";
            }
            return unit;
        }

        /// <summary>
        /// Every '?' is removed from the path before opening and switches on test mode; for example
        /// "part?.ipt" opens "part.ipt". Returns 1 when the automation call reports 0, else 0.
        /// </summary>
        public override int openModel(string model)
        {
            if (model.Contains("?"))
            {
                model = model.Replace("?", "");
                m_InTestMode = true;
            }

            int success;
            // The second argument is always 0 here.
            m_automationInterface.OpenModel(model, 0, out success);

            if (success != 0)
            {
                setLastError("Internal_error");
                _lastErrorDetails = "Open_model_failed" + '\0' + '\0';
                return 0;
            }
            return 1;
        }

        /// <summary>
        /// Returns 1 when the automation call reports 0; any other code sets the error and returns
        /// 0.
        /// </summary>
        public override int saveModel(string filename)
        {
            int success;
            m_automationInterface.SaveModel(filename, out success);

            if (success != 0)
            {
                setLastError("Internal_error");
                _lastErrorDetails = "Save_model_failed" + '\0' + '\0';
                return 0;
            }
            return 1;
        }

        /// <summary>
        /// Test mode is cleared only after a successful close; a failed close leaves it set.
        /// </summary>
        public override int close()
        {
            int success;
            m_automationInterface.Close(out success);

            if (success != 0)
            {
                setLastError("Internal_error");
                _lastErrorDetails = "Close_failed" + '\0' + '\0';
                return 0;
            }

            m_InTestMode = false;
            return 1;
        }

        /// <summary>
        /// There is no return value, so a failed quit is visible only through the error and details
        /// fields.
        /// </summary>
        public override void quit()
        {
            int success;
            m_automationInterface.Quit(out success);

            if (success != 0)
            {
                setLastError("Internal_error");
                _lastErrorDetails = "Application.Quit()_failed" + '\0' + '\0';
            }
        }

        /// <summary>
        /// Answers two keys only: "objectType" gives the constant "12", and "fileName" gives the
        /// active document's FullFileName, or "" without a document. Any other key gives "".
        /// </summary>
        public override string queryFeatureType(string featStr)
        {
            switch (featStr)
            {
                case "objectType":
                    return "12";
                case "fileName":
                    Inventor._Document adoc = m_inventorApplication.ActiveDocument;
                    if (adoc == null)
                    {
                        return "";
                    }
                    else
                    {
                        // Unlike getActiveDocument, there is no DisplayName fallback here, so an
                        // unsaved document gives whatever FullFileName holds.
                        return adoc.FullFileName;
                    }
                default:
                    return "";
            }
        }

        /// <summary>
        /// document[0] names the file, document[1] is a table row member name or " " for none, and
        /// the whole array goes to checkAndSetActiveRepresentations. Returns 1 when the row and
        /// representations are set, otherwise 0 with an error key. If the name matches the active
        /// document that document is used; otherwise the open document is searched for and
        /// activated.
        /// </summary>
        public override int selectDocument(int arrayLength, string[] document)
        {
            _lastError = "";
            _lastErrorDetails = "";
            int success = 0;
            RepresentationUtils repUtils = new RepresentationUtils();
            RepresentationsManager representationsManager = null;

            // Each document type has its own factory and table row types, which is why the part
            // and assembly branches below repeat each other.
            _Document doc = m_inventorApplication.ActiveDocument;

            if (doc == null)
            {
                setLastError("No_document_open_in_Inventor");
                return success;
            }

            string docFullName = doc.FullFileName;

            // For an unsaved document or in test mode, the name comes from DisplayName. An .ipt or
            // .iam name is cut to three characters after its last dot; for example "Part1.ipt:1"
            // becomes "Part1.ipt".
            if (docFullName == "" || m_InTestMode)
            {
                if (doc.DisplayName.ToLower().Contains(".ipt") || doc.DisplayName.ToLower().Contains(".iam"))
                {
                    docFullName = doc.DisplayName.Substring(0, doc.DisplayName.LastIndexOf(".") + 4);
                }
                else
                {
                    docFullName = doc.DisplayName;
                }
            }

            // Matches on case-insensitive equality or on the lowercased name containing
            // document[0], so "Part1" matches "Part1.ipt", and also "Part12.ipt".
            if (string.Equals(document[0], docFullName, StringComparison.CurrentCultureIgnoreCase) ||
                docFullName.ToLower().Contains(document[0].ToLower()))
            {
                // Any document type other than part or assembly leaves success at 0, with no
                // manager assigned, and falls to the checks below.
                switch (doc.DocumentType)
                {
                    case DocumentTypeEnum.kAssemblyDocumentObject:
                        AssemblyDocument assemblyDoc = doc as AssemblyDocument;
                        representationsManager = assemblyDoc.ComponentDefinition.RepresentationsManager;
                        iAssemblyFactory assemblyFactory = assemblyDoc.ComponentDefinition.iAssemblyFactory;

                        // A non-null factory means the document has a member table; without one,
                        // only " " as the row is accepted.
                        if (assemblyFactory != null)
                        {
                            // If reading the default row throws, the call ends here with 0 and the
                            // Excel error, skipping the checks after the switch.
                            iAssemblyTableRow currentRow = null;
                            try
                            {
                                currentRow = assemblyFactory.DefaultRow;
                            }
                            catch (System.Exception)
                            {
                                success = 0;
                                setLastError("Changing_table_record_requires_that_Excel_is_installed");
                                return success;
                            }
                            
                            // If the requested member is already the default row, only the
                            // representations are applied.
                            if (document[1] == currentRow.MemberName)
                            {
                                if (repUtils.checkAndSetActiveRepresentations(representationsManager, document))
                                {
                                    success = 1;
                                }
                                else
                                {
                                    success = 0;
                                    setLastError("One_or_more_of_the_specified_representations_could_not_be_found_in_the_Inventor_document");
                                }
                            }
                            else
                            {
                                iAssemblyTableRows assemblyRows = assemblyFactory.TableRows;
                                // Scans the table rows and stops at the first member whose name
                                // matches; if none matches, success stays 0 and the checks after
                                // the switch report it.
                                foreach (iAssemblyTableRow row in assemblyRows)
                                {
                                    if (row.MemberName == document[1])
                                    {
                                        // The default row is switched before the representations
                                        // are tried and is not switched back if they fail.
                                        assemblyFactory.DefaultRow = row;
                                        if (repUtils.checkAndSetActiveRepresentations(representationsManager, document))
                                        {
                                            success = 1;
                                            break;
                                        }
                                        else
                                        {
                                            success = 0;
                                            setLastError("One_or_more_of_the_specified_representations_could_not_be_found_in_the_Inventor_document");
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // With no table, a named row is never matched here, so it falls to the
                            // checks after the switch.
                            if (document[1] == " ")
                            {
                                if (repUtils.checkAndSetActiveRepresentations(representationsManager, document))
                                {
                                    success = 1;
                                }
                                else
                                {
                                    success = 0;
                                    setLastError("One_or_more_of_the_specified_representations_could_not_be_found_in_the_Inventor_document");
                                }
                            }
                        }
                        break;
                    case DocumentTypeEnum.kPartDocumentObject:
                        PartDocument partDoc = doc as PartDocument;
                        iPartFactory partFactory = partDoc.ComponentDefinition.iPartFactory;
                        representationsManager = partDoc.ComponentDefinition.RepresentationsManager;
                        if (partFactory != null)
                        {
                            iPartTableRow currentRow = null;
                            try
                            {
                                currentRow = partFactory.DefaultRow;
                            }
                            catch (System.Exception)
                            {
                                success = 0;
                                setLastError("Changing_table_record_requires_that_Excel_is_installed");
                                return success;
                            }

                            if (document[1] == currentRow.MemberName)
                            {
                                if (repUtils.checkAndSetActiveRepresentations(representationsManager, document))
                                {
                                    success = 1;
                                }
                                else
                                {
                                    success = 0;
                                    setLastError("One_or_more_of_the_specified_representations_could_not_be_found_in_the_Inventor_document");
                                }
                            }
                            else
                            {
                                iPartTableRows partRows = partFactory.TableRows;
                                foreach (iPartTableRow row in partRows)
                                {
                                    if (row.MemberName == document[1])
                                    {
                                        partFactory.DefaultRow = row;
                                        if (repUtils.checkAndSetActiveRepresentations(representationsManager, document))
                                        {
                                            success = 1;
                                            break;
                                        }
                                        else
                                        {
                                            success = 0;
                                            setLastError("One_or_more_of_the_specified_representations_could_not_be_found_in_the_Inventor_document");
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (document[1] == " ")
                            {
                                if (repUtils.checkAndSetActiveRepresentations(representationsManager, document))
                                {
                                    success = 1;
                                }
                                else
                                {
                                    success = 0;
                                    setLastError("One_or_more_of_the_specified_representations_could_not_be_found_in_the_Inventor_document");
                                }
                            }
                        }
                        break;
                }

                // A named row that could not be applied: the representations are tried again only
                // to choose the message. If they can be set the row is blamed, otherwise the
                // representations; either way the result is 0, though the representations may now
                // be active.
                if (success == 0 && document[1] != " ")
                {
                    if (repUtils.checkAndSetActiveRepresentations(representationsManager, document))
                    {
                        success = 0;
                        setLastError("The_specified_table_record_cannot_be_found_in_the_Inventor_document");
                    }
                    else
                    {
                        success = 0;
                        setLastError("One_or_more_of_the_specified_representations_could_not_be_found_in_the_Inventor_document");

                    }
                }
                else if (success == 0 && document[1] == " ")
                {
                    // The manager is fetched again for the document type, so the retry uses the
                    // document's own manager.
                    switch (doc.DocumentType)
                    {
                        case DocumentTypeEnum.kAssemblyDocumentObject:
                            AssemblyDocument assemblyDoc = doc as AssemblyDocument;
                            representationsManager = assemblyDoc.ComponentDefinition.RepresentationsManager;
                            break;
                        case DocumentTypeEnum.kPartDocumentObject:
                            PartDocument partDoc = doc as PartDocument;
                            representationsManager = partDoc.ComponentDefinition.RepresentationsManager;
                            break;
                    }

                    if (repUtils.checkAndSetActiveRepresentations(representationsManager, document))
                    {
                        success = 1;
                    }
                    else
                    {
                        success = 0;
                        setLastError("One_or_more_of_the_specified_representations_could_not_be_found_in_the_Inventor_document");
                    }
                }
            }
            else
            {
                // The name does not match the active document: look for it among all open
                // documents. It is activated before any row or representation is changed, so later
                // reads of the active document see it.
                _Document doc2 = GetDocumentFromFileName(document[0]);
                if (doc2 != null)
                {
                    doc2.Activate();
                    switch (doc2.DocumentType)
                    {
                        case DocumentTypeEnum.kAssemblyDocumentObject:
                            AssemblyDocument assemblyDoc = doc2 as AssemblyDocument;
                            representationsManager = assemblyDoc.ComponentDefinition.RepresentationsManager;
                            iAssemblyFactory assemblyFactory = assemblyDoc.ComponentDefinition.iAssemblyFactory;

                            if (assemblyFactory != null)
                            {
                                // As in the active-document branch, a table read failure is
                                // reported as Excel missing and ends the call.
                                iAssemblyTableRow currentRow = null;
                                try
                                {
                                    currentRow = assemblyFactory.DefaultRow;
                                }
                                catch (System.Exception)
                                {
                                    success = 0;
                                    setLastError("Changing_table_record_requires_that_Excel_is_installed");
                                    return success;
                                }
                                if (document[1] == currentRow.MemberName)
                                {
                                    if (repUtils.checkAndSetActiveRepresentations(representationsManager, document))
                                    {
                                        success = 1;
                                    }
                                    else
                                    {
                                        success = 0;
                                        setLastError("One_or_more_of_the_specified_representations_could_not_be_found_in_the_Inventor_document");
                                    }
                                }
                                else if (document[1] == " ")
                                {
                                    if (repUtils.checkAndSetActiveRepresentations(representationsManager, document))
                                    {
                                        success = 1;
                                    }
                                    else
                                    {
                                        success = 0;
                                        setLastError("One_or_more_of_the_specified_representations_could_not_be_found_in_the_Inventor_document");
                                    }
                                }
                                else
                                {
                                    iAssemblyTableRows assemblyRows = assemblyFactory.TableRows;
                                    foreach (iAssemblyTableRow row in assemblyRows)
                                    {
                                        if (row.MemberName == document[1])
                                        {
                                            assemblyFactory.DefaultRow = row;
                                            if (repUtils.checkAndSetActiveRepresentations(representationsManager, document))
                                            {
                                                success = 1;
                                                break;
                                            }
                                            else
                                            {
                                                success = 0;
                                                setLastError("One_or_more_of_the_specified_representations_could_not_be_found_in_the_Inventor_document");
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                            else if (assemblyFactory == null)
                            {
                                if (document[1] == " ")
                                {
                                    if (repUtils.checkAndSetActiveRepresentations(representationsManager, document))
                                    {
                                        success = 1;
                                    }
                                    else
                                    {
                                        success = 0;
                                        setLastError("One_or_more_of_the_specified_representations_could_not_be_found_in_the_Inventor_document");
                                    }
                                }
                            }
                            break;
                        case DocumentTypeEnum.kPartDocumentObject:
                            PartDocument partDoc = doc2 as PartDocument;
                            representationsManager = partDoc.ComponentDefinition.RepresentationsManager;
                            iPartFactory partFactory = partDoc.ComponentDefinition.iPartFactory;
                            if (partFactory != null)
                            {
                                iPartTableRow currentRow = null;
                                try
                                {
                                    currentRow = partFactory.DefaultRow;
                                }
                                catch (System.Exception)
                                {
                                    success = 0;
                                    setLastError("Changing_table_record_requires_that_Excel_is_installed");
                                    return success;
                                }
                                if (document[1] == currentRow.MemberName)
                                {
                                    if (repUtils.checkAndSetActiveRepresentations(representationsManager, document))
                                    {
                                        success = 1;
                                    }
                                    else
                                    {
                                        success = 0;
                                        setLastError("One_or_more_of_the_specified_representations_could_not_be_found_in_the_Inventor_document");
                                    }
                                }
                                else if (document[1] == " ")
                                {
                                    if (repUtils.checkAndSetActiveRepresentations(representationsManager, document))
                                    {
                                        success = 1;
                                    }
                                    else
                                    {
                                        success = 0;
                                        setLastError("One_or_more_of_the_specified_representations_could_not_be_found_in_the_Inventor_document");
                                    }
                                }
                                else
                                {
                                    iPartTableRows partRows = partFactory.TableRows;
                                    foreach (iPartTableRow row in partRows)
                                    {
                                        if (row.MemberName == document[1])
                                        {
                                            partFactory.DefaultRow = row;
                                            if (repUtils.checkAndSetActiveRepresentations(representationsManager, document))
                                            {
                                                success = 1;
                                                break;
                                            }
                                            else
                                            {
                                                success = 0;
                                                setLastError("One_or_more_of_the_specified_representations_could_not_be_found_in_the_Inventor_document");
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                            else if (partFactory == null)
                            {
                                if (document[1] == " ")
                                {
                                    if (repUtils.checkAndSetActiveRepresentations(representationsManager, document))
                                    {
                                        success = 1;
                                    }
                                    else
                                    {
                                        success = 0;
                                        setLastError("One_or_more_of_the_specified_representations_could_not_be_found_in_the_Inventor_document");
                                    }
                                }
                            }
                            break;
                    }

                    // Unlike the active-document branch, this check never returns 1; it only
                    // chooses between the table record and representation messages.
                    if (success == 0)
                    {
                        if (repUtils.checkAndSetActiveRepresentations(representationsManager, document))
                        {
                            success = 0;
                            setLastError("The_specified_table_record_cannot_be_found_in_the_Inventor_document");
                        }
                        else
                        {
                            success = 0;
                            setLastError("One_or_more_of_the_specified_representations_could_not_be_found_in_the_Inventor_document");

                        }
                    }
                }
                else if (success == 0)
                {
                    setLastError("The_specified_document_is_not_open_in_Inventor");
                }
            }
            return success;
        }

        /// <summary>
        /// Walks the application's open documents in collection order and returns the first match,
        /// or null. It uses the same equality-or-contains rule as selectDocument, but unsaved or
        /// test-mode names use DisplayName as it stands, without cutting after the extension.
        /// </summary>
        private _Document GetDocumentFromFileName(string fileName)
        {
            Documents docs = m_inventorApplication.Documents;
            foreach (_Document doc in docs)
            {
                string docFullName = doc.FullFileName;

                if (docFullName == "" || m_InTestMode)
                {
                    docFullName = doc.DisplayName;
                }

                if (string.Equals(fileName, docFullName, StringComparison.CurrentCultureIgnoreCase) ||
                    docFullName.ToLower().Contains(fileName.ToLower()))
                {
                    return doc;
                }
            }
            return null;
        }

        /// <summary>
        /// Describes the active document, or with oneWindow 1 the one-window modeling document, as
        /// null-separated fields: name, table row, design view, positional and level-of-detail
        /// representation, ending in two nulls. For example "Part1.ipt\0 \0View1\0 \0 \0\0".
        /// Returns null with an error key when no document is found.
        /// </summary>
        public override string getActiveDocument(int oneWindow)
        {
            // Only the error key is cleared; the details text from an earlier call is left in
            // place.
            _lastError = "";
            string characterString = "";

            Inventor._Document doc = m_inventorApplication.ActiveDocument;

            // With oneWindow 1 the active document is replaced by the named lookup, so a failed
            // lookup gives null and the error, even if another document is active.
            if (oneWindow == 1)
            {
                doc = GetDocumentFromFileName(oneWindowHandling.GetModelingDocumentName());

                if (doc != null)
                {
                    // Activating it keeps later requests that read ActiveDocument pointed at this
                    // document.
                    doc.Activate();
                }                
            }

            if (doc != null)
            {
                string docFullName = doc.FullFileName;

                //If the Inventor ipt or iam document is not saved, we'll get the name from the DisplayName
                //and we will strip away what Inventor has added after the file extension.
                if (docFullName == "" || m_InTestMode)
                {
                    if (doc.DisplayName.ToLower().Contains(".ipt") || doc.DisplayName.ToLower().Contains(".iam"))
                    {
                        docFullName = doc.DisplayName.Substring(0, doc.DisplayName.LastIndexOf(".") + 4);
                    }
                    else
                    {
                        docFullName = doc.DisplayName;
                    }
                }

                // For a document type other than part or assembly, the result is just the name
                // followed by one null character.
                characterString = docFullName + '\0';


                // A missing representation or one with an empty name is sent as " ", the same
                // placeholder selectDocument accepts for no table row.
                String designVar = " ";
                String posVar = " ";
                String detailVar = " ";

                switch (doc.DocumentType)
                {
                    case DocumentTypeEnum.kAssemblyDocumentObject:
                        AssemblyDocument assemblyDoc = doc as AssemblyDocument;
                        RepresentationsManager assemblyRepresentationsManager = assemblyDoc.ComponentDefinition.RepresentationsManager;
                        if (assemblyRepresentationsManager != null)
                        {
                            if (assemblyRepresentationsManager.ActiveDesignViewRepresentation != null)
                            {
                                if (assemblyRepresentationsManager.ActiveDesignViewRepresentation.Name != "")
                                {
                                    designVar = assemblyRepresentationsManager.ActiveDesignViewRepresentation.Name;
                                }
                            }

                            if (assemblyRepresentationsManager.ActivePositionalRepresentation != null)
                            {
                                if (assemblyRepresentationsManager.ActivePositionalRepresentation.Name != "")
                                {
                                    posVar = assemblyRepresentationsManager.ActivePositionalRepresentation.Name;
                                }
                            }

                            if (assemblyRepresentationsManager.ActiveLevelOfDetailRepresentation != null)
                            {
                                if (assemblyRepresentationsManager.ActiveLevelOfDetailRepresentation.Name != "")
                                {
                                    detailVar = assemblyRepresentationsManager.ActiveLevelOfDetailRepresentation.Name;
                                }
                            }
                        }

                        // A table whose default row cannot be read, or whose member name is empty,
                        // is reported as " ", the same as no table.
                        iAssemblyFactory assemblyFactory = assemblyDoc.ComponentDefinition.iAssemblyFactory;
                        if (assemblyFactory != null)
                        {
                            string def2 = string.Empty;
                            try
                            {
                                iAssemblyTableRow tableRow1 = assemblyFactory.DefaultRow;
                                def2 = tableRow1.MemberName;
                            }
                            catch (System.Exception ex)
                            {
                                //Silence the exception; it is reported by selectDocument
                            }

                            if (def2 != "")
                            {
                                characterString = characterString + def2 + '\0';
                            }
                            else
                            {
                                characterString = characterString + " " + '\0';
                            }
                        }
                        else
                        {
                            characterString = characterString + " " + '\0';
                        }

                        characterString = characterString + designVar + '\0';
                        characterString = characterString + posVar + '\0';
                        characterString = characterString + detailVar + '\0' + '\0';
                        break;

                    // The part layout is field for field the same as the assembly layout above.
                    case DocumentTypeEnum.kPartDocumentObject:
                        PartDocument partDoc = doc as PartDocument;
                        RepresentationsManager partRepresentationsManager = partDoc.ComponentDefinition.RepresentationsManager;
                        if (partRepresentationsManager != null)
                        {
                            if (partRepresentationsManager.ActiveDesignViewRepresentation != null)
                            {
                                if (partRepresentationsManager.ActiveDesignViewRepresentation.Name != "")
                                {
                                    designVar = partRepresentationsManager.ActiveDesignViewRepresentation.Name;
                                }
                            }

                            if (partRepresentationsManager.ActivePositionalRepresentation != null)
                            {
                                if (partRepresentationsManager.ActivePositionalRepresentation.Name != "")
                                {
                                    posVar = partRepresentationsManager.ActivePositionalRepresentation.Name;
                                }
                            }

                            if (partRepresentationsManager.ActiveLevelOfDetailRepresentation != null)
                            {
                                if (partRepresentationsManager.ActiveLevelOfDetailRepresentation.Name != "")
                                {
                                    detailVar = partRepresentationsManager.ActiveLevelOfDetailRepresentation.Name;
                                }
                            }
                        }

                        iPartFactory partFactory = partDoc.ComponentDefinition.iPartFactory;
                        if (partFactory != null)
                        {
                            string def1 = string.Empty;

                            try
                            {
                                iPartTableRow tableRow1 = partFactory.DefaultRow;
                                def1 = tableRow1.MemberName;
                            }
                            catch (System.Exception ex)
                            {
                                //Silence the exception; it is reported by selectDocument
                            }
                            


                            if (def1 != "")
                            {
                                characterString = characterString + def1 + '\0';
                            }
                            else
                            {
                                characterString = characterString + " " + '\0';
                            }
                        }
                        else
                        {
                            characterString = characterString + " " + '\0';
                        }

                        characterString = characterString + designVar + '\0';
                        characterString = characterString + posVar + '\0';
                        characterString = characterString + detailVar + '\0' + '\0';
                        break;
                }
            }
            else
            {
                // Returns null here, not "", so callers can tell a missing document from an empty
                // description.
                setLastError("No_document_open_in_Inventor");
                return null;
            }
            return characterString;
        }
        #endregion Concrete methods implementation from BidirectionalBase
    }
}
