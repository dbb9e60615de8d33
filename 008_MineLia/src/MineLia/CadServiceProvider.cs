/*
 * Process-wide singleton that passes renderer message and 3D-context registration calls straight
 * on to the handler given at creation. CreateInstance must run first, since GetInstance returns
 * null until then; CadContext3D registers itself here on construction and deregisters on dispose.
 */
using RallaVik;


namespace MineLia
{
    public class CadServiceProvider : ILocalRendererMessageHandler
    {
        private static CadServiceProvider instance;

        private ILocalRendererMessageHandler handler;

        public static void CreateInstance(ILocalRendererMessageHandler handler)
        {
            // Later calls are ignored, so the first handler passed stays in use.
            if (instance == null)
                instance = new CadServiceProvider(handler);
        }

        public static CadServiceProvider GetInstance()
        {
            return instance;
        }

        private CadServiceProvider(ILocalRendererMessageHandler handler)
        {
            this.handler = handler;
        }

        public ILocalRendererMessage GetNextLocalRendererMessage()
        {
            return this.handler.GetNextLocalRendererMessage();
        }

        public void HandleLocalRendererMessage(ILocalRendererMessage message)
        {
            this.handler.HandleLocalRendererMessage(message);
        }

        /// <summary>
        /// CadContext3D passes its canvas tag here and later passes the same tag to
        /// DeregisterContext3D.
        /// </summary>
        public void RegisterContext3D(string targetAxis, ICanvasContext3DListener context3dListener)
        {
            this.handler.RegisterContext3D(targetAxis, context3dListener);
        }

        public void DeregisterContext3D(string targetAxis)
        {
            this.handler.DeregisterContext3D(targetAxis);
        }
    }        
}
