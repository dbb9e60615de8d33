using Inventor;

namespace Rennetor.InventorOneWindowAddIn.FileHandling
{
    /// <summary>
    /// The documents of one-window mode: the Inventor document being modelled and the model file
    /// open in the embedded desktop.
    /// </summary>
    internal class FileHandler
    {
        /// <summary>
        /// Set by a silent test: the part that the next model opens with.
        /// </summary>
        public static string m_testPartFilename = "";

        private static FileHandler s_current;

        private readonly Inventor.Application m_inventorApplication;

        public FileHandler(Inventor.Application inventorApplication)
        {
            m_inventorApplication = inventorApplication;
            s_current = this;
        }

        public Document ModelingDocument { get; set; }

        /// <summary>
        /// The model file open in the desktop; empty for a new model.
        /// </summary>
        public string ModelFile { get; private set; }

        public bool ModelDirty { get; set; }

        public bool ModelReadOnly { get; private set; }

        /// <summary>
        /// Opens the model file in the desktop (dirty: the model counts as changed); a test part
        /// set before is opened in Inventor first and becomes the modelling document.
        /// </summary>
        public static void OpenMphFile(string mphFilePath, bool readOnly, bool dirty)
        {
            FileHandler handler = s_current;
            if (m_testPartFilename != "")
            {
                handler.ModelingDocument = handler.m_inventorApplication.Documents.Open(m_testPartFilename, true);
            }
            handler.ModelFile = mphFilePath;
            handler.ModelReadOnly = readOnly;
            handler.ModelDirty = dirty;
        }

        /// <summary>
        /// A new model for the active document.
        /// </summary>
        public void NewModel()
        {
            ModelingDocument = m_inventorApplication.ActiveDocument;
            ModelFile = "";
            ModelReadOnly = false;
            ModelDirty = false;
        }

        public void ClearDirtyFlag()
        {
            ModelDirty = false;
        }
    }
}
