namespace MineLia
{
    /// <summary>
    /// A graphics context registered for a canvas; it gets the renderer's messages for that canvas.
    /// </summary>
    public interface ICanvasContext3DListener
    {
        void HandleContext3DMessage(IContext3DMessage context3DMessage);
    }
}
