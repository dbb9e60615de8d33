using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using Inventor;
using Rennetor.LiveLink.Inventor.BidirectionalOneWindowShared.Logging;

namespace Rennetor.CadInterface
{
    /// <summary>
    /// The add-in that Inventor loads ("LiveLink for RENNETOR (5.3)"): on activation it starts the
    /// request service with the geometry exporter, the "Parameters" and selection ribbons, and
    /// hands out AddinWrapper as its automation object; the one-window add-in calls it through
    /// that object.
    /// </summary>
    [Guid("2A7A5C4E-3B1D-4F0A-9E54-6C1F0D8B7A53"), ComVisible(true)]
    public class InventorInterface : ApplicationAddInServer
    {
        private Inventor.Application m_inventorApplication;
        private BidirectionalHandler m_bidirectionalHandler;
        private AutomationInterface m_automationInterface;
        private AddinWrapper m_addinWrapper;

        internal BidirectionalHandler Handler
        {
            get { return m_bidirectionalHandler; }
        }

        public void Activate(ApplicationAddInSite addInSiteObject, bool firstTime)
        {
            m_inventorApplication = addInSiteObject.Application;
            string clsid = "{" + GetType().GUID.ToString().ToUpperInvariant() + "}";
            ILogHandler logHandler = new LogHandler();
            m_automationInterface = new AutomationInterface(m_inventorApplication);
            m_bidirectionalHandler = new BidirectionalHandler(m_inventorApplication, m_automationInterface, clsid, this, logHandler);
            m_addinWrapper = new AddinWrapper(this);
        }

        public void Deactivate()
        {
            if (m_bidirectionalHandler != null)
            {
                m_bidirectionalHandler.CloseServiceHost();
                m_bidirectionalHandler = null;
            }
            m_inventorApplication = null;
        }

        public void ExecuteCommand(int commandID)
        {
        }

        public object Automation
        {
            get { return m_addinWrapper; }
        }

        #region One-window calls

        /// <summary>
        /// Bodies that are hidden in Inventor but still go to the simulation side on export.
        /// </summary>
        public void SetHiddenBodiesToTransfer(HashSet<SurfaceBody> surfaceBodies)
        {
            m_automationInterface.HiddenBodiesToTransfer = surfaceBodies;
        }

        /// <summary>
        /// True when named selections changed since the one-window add-in last took them.
        /// </summary>
        public bool IsSelectionsChanged()
        {
            return Selections.SelectionUI.SelectionsChanged;
        }

        public void SelectionChangedReceived()
        {
            Selections.SelectionUI.SelectionsChanged = false;
        }

        #endregion
    }
}
