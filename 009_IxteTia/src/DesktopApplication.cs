using System;
using System.Collections.Generic;
using Rennetor.Command;
using Rennetor.Communication;
using Rennetor.NData;
using IxteTia.Event;
using IxteTia.Util;

namespace IxteTia
{
    /// <summary>
    /// The desktop as a whole: its main windows, the one command manager they share (local back
    /// end or server), the files the server hands over, the renderer's client port and the
    /// handlers waiting for the graphics to connect or disconnect. It starts with one primary
    /// window of type MAINWINDOW.
    /// </summary>
    public class DesktopApplication
    {
        private readonly object graphicsHandlersLock = new object();
        private Action graphicsInitEventHandlers;
        private Action graphicsDisconnectEventHandlers;
        private readonly LicenseServerConnectionLostHandler licenseServerConnectionLostHandler = new LicenseServerConnectionLostHandler();
        private IBridgeCommandManager commandManager;

        public DesktopApplication()
        {
            WindowManager = new WindowManager();
            MainWindow primary = new MainWindow("MAINWINDOW", false);
            primary.ModelBuilder = new ModelBuilder();
            WindowManager.AddWindow(primary);
            FileManager = new FileManager(this);
            CommandManager = new NullBridgeCommandManager();
            WindowMode = ApplicationWindowMode.MULTIPLE;
            RendererEventClientPort = new RendererEventClientPort(this);
        }

        public WindowManager WindowManager { get; private set; }

        /// <summary>
        /// The manager every window sends on; the file manager follows it.
        /// </summary>
        public IBridgeCommandManager CommandManager
        {
            get { return commandManager; }
            set
            {
                commandManager = value;
                FileManager.CommandManager = value;
            }
        }

        public FileManager FileManager { get; private set; }

        public ApplicationWindowMode WindowMode { get; set; }

        public RendererEventClientPort RendererEventClientPort { get; private set; }

        /// <summary>
        /// Run once, on the next graphics initialization, then dropped.
        /// </summary>
        public event Action GraphicsInitEventHandlers
        {
            add { lock (graphicsHandlersLock) { graphicsInitEventHandlers += value; } }
            remove { lock (graphicsHandlersLock) { graphicsInitEventHandlers -= value; } }
        }

        /// <summary>
        /// Run once, when the graphics have next disconnected, then dropped.
        /// </summary>
        public event Action GraphicsDisconnectEventHandlers
        {
            add { lock (graphicsHandlersLock) { graphicsDisconnectEventHandlers += value; } }
            remove { lock (graphicsHandlersLock) { graphicsDisconnectEventHandlers -= value; } }
        }

        /// <summary>
        /// Runs the waiting init handlers on the dispatcher. A handler registered while they run
        /// waits for the next initialization.
        /// </summary>
        internal void RaiseGraphicsInit()
        {
            Action handlers;
            lock (graphicsHandlersLock)
            {
                handlers = graphicsInitEventHandlers;
                graphicsInitEventHandlers = null;
            }
            RunOnDispatcher(handlers);
        }

        internal void RaiseGraphicsDisconnect()
        {
            Action handlers;
            lock (graphicsHandlersLock)
            {
                handlers = graphicsDisconnectEventHandlers;
                graphicsDisconnectEventHandlers = null;
            }
            RunOnDispatcher(handlers);
        }

        private void RunOnDispatcher(Action handlers)
        {
            if (handlers == null)
            {
                return;
            }
            var dispatcher = WindowManager.GetDispatcher();
            if (dispatcher == null || dispatcher.CheckAccess())
            {
                handlers();
            }
            else
            {
                dispatcher.BeginInvoke(handlers);
            }
        }

        /// <summary>
        /// Starts the renderer for a window whose view is set: the text renderer with the
        /// installation's fonts (once), and the view's graphics context, which connects to the
        /// renderer's client port.
        /// </summary>
        public void InitRenderer(MainWindow mainWindow)
        {
            TextRenderer.CsTextRenderer.Init(RallaVik.SystemUtil.GetCsRoot());
            mainWindow.MainView.CreateGraphicsContext();
        }

        /// <summary>
        /// Opens a window the server created: it gets the server's tags, its own view, and starts
        /// its renderer.
        /// </summary>
        public void NewWindow(NNewWindow newWindow, bool secondary, string windowType)
        {
            MainWindow window = new MainWindow(windowType, secondary);
            window.Tag = newWindow.WindowTag;
            window.XTag = newWindow.XTag;
            window.ModelBuilder = new ModelBuilder();
            window.Init(ControlsImpl.MainWindowView.CreateMainWindowView(window, secondary));
            WindowManager.AddWindow(window);
            InitRenderer(window);
        }

        /// <summary>
        /// The desktop-wide part of an answer, after its windows have their changes: the licence
        /// server's connection events, on the dispatcher (their dialog is a window; a server
        /// command without GUI data is applied on a worker thread).
        /// </summary>
        public void ApplyChanges(CommandAnswer data)
        {
            if (data.LicenseConnection != null)
            {
                RunOnDispatcher(() => licenseServerConnectionLostHandler.HandleLicenseServerConnection(data.LicenseConnection));
            }
        }

        /// <summary>
        /// Closes every window without asking the server; the last one ends the program.
        /// </summary>
        public void CloseAllWindows()
        {
            foreach (MainWindow window in new List<MainWindow>(WindowManager))
            {
                if (window.MainView != null && !window.MainView.IsClosed())
                {
                    window.MainView.ForceClose(false);
                }
            }
        }

        /// <summary>
        /// Tells the back end that the client exits, drops the manager and the temporary files.
        /// Nothing is sent when no back end is connected.
        /// </summary>
        public void ExitJava()
        {
            IBridgeCommandManager mgr = CommandManager;
            CommandManager = new NullBridgeCommandManager();
            if (mgr != null && !mgr.IsNull())
            {
                try
                {
                    mgr.RunAndWait(new ExitCommand());
                }
                finally
                {
                    mgr.Dispose();
                }
            }
            FileManager.RemoveTemporaryFiles();
        }
    }
}
