namespace IxteTia.Event
{
    /// <summary>
    /// An event from the server's renderer for the client's renderer, built up from the data
    /// blocks it arrives in (DesktopAnswerHandler): an empty block ends it.
    /// </summary>
    public interface IRendererEvent
    {
        int EventType { get; }

        byte[] Data { get; }

        void Deserialize(byte[] bytes);
    }
}
