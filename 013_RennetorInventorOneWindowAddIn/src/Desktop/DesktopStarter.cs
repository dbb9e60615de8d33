using System;
using System.Reflection;
using Cadcontext;
using MineLia;
using Rennetor.ComAddIn.AddIn.CommandHandling;
using Rennetor.InventorOneWindowAddIn.Graphics;

namespace Rennetor.InventorOneWindowAddIn.Desktop
{
    /// <summary>
    /// The desktop's start in its application domain: the add-in creates it there and calls it
    /// through a proxy (WPF objects don't cross domains, so the view is made in the desktop's
    /// domain, on Inventor's thread, its window owned by Inventor's main window). The add-in
    /// and its commands are reached back through their proxies.
    /// </summary>
    public class DesktopStarter : MarshalByRefObject
    {
        private InventorMainWindowView m_view;

        public override object InitializeLifetimeService()
        {
            return null;
        }

        /// <summary>
        /// Sets up the CAD graphics (context library, CadServiceProvider with the add-in's renderer
        /// message handler), hands the view and empty start arguments to the desktop through
        /// ExternalBridge, and runs the desktop's entry (App) on the view's dispatcher.
        /// </summary>
        public void Start(AssemblyName desktop, OneWindowAddin addin, CommandsHandler commandsHandler, int inventorWindow)
        {
            CadContext3D.initContext("");
            CadServiceProvider.CreateInstance(new RendererMessageHandler());
            m_view = new InventorMainWindowView(new InventorCadCallback(addin), commandsHandler, new IntPtr(inventorWindow));
            m_view.SetMainCanvasProperties("inventor", "", "", "");
            ExternalBridge.SetCommandLineArgs(new string[0]);
            ExternalBridge.PushMainWindowView(m_view);
            m_view.GetDispatcher().BeginInvoke(new Action(() => AppDomain.CurrentDomain.ExecuteAssemblyByName(desktop)));
        }

        public void Show()
        {
            m_view.PostApplicationStartup(false, true);
        }

        public bool IsClosed()
        {
            return m_view.IsClosed();
        }
    }
}
