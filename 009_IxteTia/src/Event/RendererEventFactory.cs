namespace IxteTia.Event
{
    /// <summary>
    /// Creates the client's renderer events from the event type the server names. One instance
    /// serves the whole desktop; it is also handed to NRendererEvent for the events inside answers.
    /// </summary>
    public class RendererEventFactory
    {
        private static readonly RendererEventFactory instance = new RendererEventFactory();

        private RendererEventFactory()
        {
        }

        public static RendererEventFactory GetInstance()
        {
            return instance;
        }

        public IRendererEvent createEvent(int eventType)
        {
            return new RendererEvent(eventType);
        }
    }
}
