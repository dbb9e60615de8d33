/*
 * Exposes the modeling document held by a FileHandler, along with several graphics-related
 * collections of that document. Each getter reads FileHandler.ModelingDocument again on every
 * access and caches nothing, so results follow whichever document the file handler holds at that
 * moment. Surface bodies and client graphics are obtained through Utils helpers, while the other
 * properties read the document directly.
 */
using Inventor;
using Rennetor.InventorOneWindowAddIn.Common;
using Rennetor.InventorOneWindowAddIn.FileHandling;

namespace Rennetor.InventorOneWindowAddIn.Graphics
{
    internal class TargetModellingDocument
    {
        private readonly FileHandler m_fileHandler;

        public TargetModellingDocument(FileHandler fileHandler)
        {
            m_fileHandler = fileHandler;
        }

        public Document Document
        {
            get { return m_fileHandler.ModelingDocument; }
        }

        public SurfaceBodies SurfaceBodies
        {
            get { return Utils.GetSurfaceBodies(m_fileHandler.ModelingDocument); }
        }

        public ClientGraphicsCollection ClientGraphicsCollection
        {
            get { return Utils.GetClientGraphicsCollection(m_fileHandler.ModelingDocument); }
        }

        public GraphicsDataSetsCollection GraphicsDataSetsCollection
        {
            get { return m_fileHandler.ModelingDocument.GraphicsDataSetsCollection; }
        }

        public Views Views
        {
            get { return m_fileHandler.ModelingDocument.Views; }
        }
    }
}
