namespace MineLia
{
    /// <summary>
    /// A message that the renderer running in this process passes to the desktop.
    /// </summary>
    public interface ILocalRendererMessage
    {
    }
}
