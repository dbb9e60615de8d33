namespace MineLia
{
    /// <summary>
    /// Passes the messages of the renderer running in this process, and delivers them to the
    /// graphics contexts registered by canvas tag.
    /// </summary>
    public interface ILocalRendererMessageHandler
    {
        ILocalRendererMessage GetNextLocalRendererMessage();

        void HandleLocalRendererMessage(ILocalRendererMessage message);

        void RegisterContext3D(string targetAxis, ICanvasContext3DListener context3dListener);

        void DeregisterContext3D(string targetAxis);
    }
}
