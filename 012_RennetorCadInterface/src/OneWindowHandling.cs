using Inventor;
using Rennetor.CadInterface.CADParameters;
using Rennetor.LiveLink.Inventor.BidirectionalOneWindowShared.Logging;

namespace Rennetor.CadInterface
{
    /// <summary>
    /// One-window mode: the simulation desktop sits in Inventor's window, so the active document
    /// may be another than the part or assembly being modelled. This keeps the modelling document:
    /// the last part or assembly that was activated.
    /// </summary>
    internal class OneWindowHandling
    {
        private readonly Inventor.Application m_inventorApplication;
        private readonly string m_addInCLSIDString;
        private readonly ParameterUI m_parameterUI;
        private readonly string m_rennetorRoot;
        private readonly ILogHandler m_logHandler;
        private readonly FileUIEvents m_fileUIEvents;
        private readonly object m_addin;
        private string m_modelingDocumentName = "";

        public OneWindowHandling(Inventor.Application inventorApplication, string addInCLSIDString, ParameterUI parameterUI,
                                 string rennetorRoot, ILogHandler logHandler, FileUIEvents fileUIEvents, object addin)
        {
            m_inventorApplication = inventorApplication;
            m_addInCLSIDString = addInCLSIDString;
            m_parameterUI = parameterUI;
            m_rennetorRoot = rennetorRoot;
            m_logHandler = logHandler;
            m_fileUIEvents = fileUIEvents;
            m_addin = addin;
            m_inventorApplication.ApplicationEvents.OnActivateDocument += OnActivateDocument;
            if (m_inventorApplication.ActiveDocument != null)
            {
                SetModelingDocument(m_inventorApplication.ActiveDocument);
            }
        }

        /// <summary>
        /// The full name of the modelling document, or its display name while it is unsaved.
        /// </summary>
        public string GetModelingDocumentName()
        {
            return m_modelingDocumentName;
        }

        private void OnActivateDocument(Document doc, EventTimingEnum beforeOrAfter, NameValueMap context, out HandlingCodeEnum handlingCode)
        {
            if (beforeOrAfter == EventTimingEnum.kAfter)
            {
                SetModelingDocument(doc);
            }
            handlingCode = HandlingCodeEnum.kEventHandled;
        }

        private void SetModelingDocument(Document doc)
        {
            if (doc.DocumentType == DocumentTypeEnum.kPartDocumentObject || doc.DocumentType == DocumentTypeEnum.kAssemblyDocumentObject)
            {
                m_modelingDocumentName = doc.FullFileName != "" ? doc.FullFileName : doc.DisplayName;
                m_logHandler.Log("Modelling document: " + m_modelingDocumentName);
            }
        }
    }
}
