using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using Inventor;
using Rennetor.ComAddIn.AddIn;
using Rennetor.ComAddIn.AddIn.CommandHandling;
using Rennetor.ComAddIn.AddIn.Test;
using Rennetor.InventorOneWindowAddIn.Commands;
using Rennetor.InventorOneWindowAddIn.Desktop;
using Rennetor.InventorOneWindowAddIn.FileHandling;
using Rennetor.InventorOneWindowAddIn.Graphics;
using Rennetor.LiveLink.Inventor.BidirectionalOneWindowShared.Logging;

namespace Rennetor.InventorOneWindowAddIn
{
    /// <summary>
    /// The one-window add-in that Inventor loads: the simulation desktop embedded in Inventor's
    /// window. It reaches the link add-in ("LiveLink for RENNETOR (5.3)") late-bound, shows
    /// progress on Inventor's progress bar, and carries out scripted tests (TestRunner). The
    /// desktop, in an application domain of its own, reaches it through a proxy that does not
    /// expire.
    /// </summary>
    [Guid("6F1E2B7D-58C4-4E0B-A2F3-9D7C41B5E820"), ComVisible(true)]
    public class OneWindowAddin : MarshalByRefObject, ApplicationAddInServer
    {
        public const string VersionIdentifier = "5.3";

        private Inventor.Application m_inventorApplication;
        private ILogHandler m_logHandler;
        private CommandsHandler m_commandsHandler;
        private EmbeddedControlsHandler m_embeddedControlsHandler;
        private FileHandler m_fileHandler;
        private LiveLinkAutomationHandler m_liveLinkAutomationHandler;
        private SelectionHandler m_selectionHandler;
        private PlotExportGraphicsHandler m_plotExportGraphicsHandler;
        private InventorProgressHandler m_progressHandler;
        private CsResources m_csResources;
        private DesktopStarter m_desktop;

        internal RibbonHandler m_ribbonHandler;
        internal GraphicsHandler m_graphicsHandler;

        public ICADTestRunner TestRunner { get; private set; }

        public void Activate(ApplicationAddInSite addInSiteObject, bool firstTime)
        {
            m_inventorApplication = addInSiteObject.Application;
            m_logHandler = new LogHandler();
            string clsid = "{" + GetType().GUID.ToString().ToUpperInvariant() + "}";

            m_commandsHandler = new CommandsHandler();
            m_embeddedControlsHandler = new EmbeddedControlsHandler();
            m_fileHandler = new FileHandler(m_inventorApplication);
            m_liveLinkAutomationHandler = new LiveLinkAutomationHandler(m_inventorApplication, VersionIdentifier, "", m_logHandler);
            m_selectionHandler = new SelectionHandler(m_liveLinkAutomationHandler, m_fileHandler);
            m_graphicsHandler = new GraphicsHandler(new TargetModellingDocument(m_fileHandler));
            m_plotExportGraphicsHandler = new PlotExportGraphicsHandler(m_inventorApplication, m_selectionHandler, m_graphicsHandler, m_fileHandler, () => { });
            // The installation is found as the link add-in finds it, from where the add-ins are.
            m_csResources = new CsResources(Bidirectional.Base.BidirectionalBase.GetRENNETORRoot().FullName);
            m_progressHandler = new InventorProgressHandler(new InventorProgressBarHandler(m_inventorApplication), m_csResources);
            m_ribbonHandler = new RibbonHandler(m_inventorApplication, this, clsid);

            m_commandsHandler.RegisterCommandAction("new", m_fileHandler.NewModel);
            m_commandsHandler.RegisterCommandAction("clear_mph_dirty_flag", m_fileHandler.ClearDirtyFlag);
            TestRunner = new InventorTestRunner(m_inventorApplication, m_commandsHandler, m_embeddedControlsHandler, m_logHandler)
            {
                ParentInvAddin = this
            };
        }

        /// <summary>
        /// Leaves the analysis environment; a second call does nothing.
        /// </summary>
        public void Deactivate()
        {
            if (m_inventorApplication == null)
            {
                return;
            }
            m_ribbonHandler.DeactivateAnalyzeEnvironment();
            m_embeddedControlsHandler.ActiveXControl.Dispose();
            m_inventorApplication = null;
        }

        public void ExecuteCommand(int commandID)
        {
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }

        /// <summary>
        /// The add-in itself: a test driver reaches TestRunner through it.
        /// </summary>
        public object Automation
        {
            get { return this; }
        }

        /// <summary>
        /// The active document becomes the one the desktop models.
        /// </summary>
        public void SetModelingDocument()
        {
            m_fileHandler.ModelingDocument = m_inventorApplication.ActiveDocument;
        }

        /// <summary>
        /// The desktop starts beside the modelling document (the active one, if any), with the
        /// splash and progress shown: the modelling document's hidden bodies go to the link's
        /// export, and a change of its named selections is taken.
        /// </summary>
        internal void EnterAnalyzeEnvironment()
        {
            m_progressHandler.StartSplash();
            m_progressHandler.ProgressStarted(0, 200, "RENNETOR");
            if (m_fileHandler.ModelingDocument == null)
            {
                SetModelingDocument();
            }
            if (m_fileHandler.ModelingDocument != null)
            {
                m_progressHandler.ProgressChanged(100, m_fileHandler.ModelingDocument.DisplayName);
                m_selectionHandler.TransferHiddenBodies();
                if (m_selectionHandler.TakeSelectionsChange())
                {
                    m_logHandler.Log("Named selections changed in " + m_fileHandler.ModelingDocument.DisplayName);
                }
            }
            m_progressHandler.ProgressChanged(200, null);
            m_progressHandler.ProgressEnded();
            m_progressHandler.CloseSplash();
        }

        /// <summary>
        /// The desktop's graphics are drawn in Inventor's active view: it is redrawn (none
        /// without a document).
        /// </summary>
        public void UpdateActiveView()
        {
            View view = m_inventorApplication.ActiveView;
            if (view != null)
            {
                view.Update();
            }
        }

        /// <summary>
        /// Shows the desktop view (WPF). The first time, and after the desktop has closed its view
        /// (and ended), the desktop client (IxteTia in the installation's bin folder) starts in
        /// Inventor's process, in an application domain of its own based at that folder, as a
        /// program of its own would (its entry assembly; its base directory, whose parent
        /// App.SetPath and GetCsRoot take for the root); the view is made there (DesktopStarter).
        /// A desktop that can't be loaded leaves nothing behind: the next click tries again.
        /// </summary>
        internal void ShowDesktop()
        {
            if (m_desktop == null || m_desktop.IsClosed())
            {
                string bin = Path.Combine(m_csResources.RennetorRoot, "bin");
                AssemblyName desktop = AssemblyName.GetAssemblyName(Path.Combine(bin, "IxteTia.exe"));
                AppDomain domain = AppDomain.CreateDomain("RENNETOR", null, new AppDomainSetup { ApplicationBase = bin });
                DesktopStarter starter = (DesktopStarter)domain.CreateInstanceFromAndUnwrap(typeof(DesktopStarter).Assembly.Location, typeof(DesktopStarter).FullName);
                starter.Start(desktop, this, m_commandsHandler, m_inventorApplication.MainFrameHWND);
                m_desktop = starter;
            }
            m_desktop.Show();
        }
    }
}
