namespace MineLia
{
    /// <summary>
    /// A message of the renderer to a graphics context.
    /// </summary>
    public interface IContext3DMessage
    {
        MessageTypeContext3D GetMessageType();
    }
}
