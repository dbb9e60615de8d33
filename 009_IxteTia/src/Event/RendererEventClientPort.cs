namespace IxteTia.Event
{
    /// <summary>
    /// The desktop's end of the renderer link: the canvases are made with it, the server's
    /// renderer events reach it, and when the renderer reports its graphics connected or
    /// disconnected, the desktop's handlers for that run.
    /// </summary>
    public class RendererEventClientPort
    {
        private readonly DesktopApplication desktopApp;

        public RendererEventClientPort(DesktopApplication desktopApp)
        {
            this.desktopApp = desktopApp;
        }

        /// <summary>
        /// A finished event of the server's renderer goes to the client's renderer, which draws
        /// the canvases made with this port.
        /// </summary>
        public void HandleEvent(IRendererEvent rendererEvent)
        {
            CsCustom.Canvas3D.HandleEvent(rendererEvent.EventType, rendererEvent.Data);
        }

        public void GraphicsInitialized()
        {
            desktopApp.RaiseGraphicsInit();
        }

        public void GraphicsDisconnected()
        {
            desktopApp.RaiseGraphicsDisconnect();
        }
    }
}
