using System.Collections.Generic;
using Inventor;
using Rennetor.InventorOneWindowAddIn.Common;
using Rennetor.InventorOneWindowAddIn.FileHandling;

namespace Rennetor.InventorOneWindowAddIn
{
    /// <summary>
    /// What the desktop takes of the link's selections: hidden bodies that are still exported,
    /// and whether the named selections changed.
    /// </summary>
    internal class SelectionHandler
    {
        private readonly LiveLinkAutomationHandler m_liveLinkAutomationHandler;
        private readonly FileHandler m_fileHandler;

        public SelectionHandler(LiveLinkAutomationHandler liveLinkAutomationHandler, FileHandler fileHandler)
        {
            m_liveLinkAutomationHandler = liveLinkAutomationHandler;
            m_fileHandler = fileHandler;
        }

        /// <summary>
        /// The hidden bodies of the modelling document go to the simulation side all the same.
        /// </summary>
        public void TransferHiddenBodies()
        {
            HashSet<SurfaceBody> hidden = new HashSet<SurfaceBody>();
            foreach (SurfaceBody body in Utils.GetSurfaceBodies(m_fileHandler.ModelingDocument))
            {
                if (!body.Visible)
                {
                    hidden.Add(body);
                }
            }
            m_liveLinkAutomationHandler.SetHiddenBodiesToTransfer(hidden);
        }

        /// <summary>
        /// True once after the link's named selections changed.
        /// </summary>
        public bool TakeSelectionsChange()
        {
            if (!m_liveLinkAutomationHandler.IsSelectionsChanged())
            {
                return false;
            }
            m_liveLinkAutomationHandler.SelectionChangedReceived();
            return true;
        }
    }
}
