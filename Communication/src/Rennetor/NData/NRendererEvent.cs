namespace Rennetor.NData
{
    /// <summary>
    /// A renderer event in the GUI data; the client's factory decodes the events' bytes.
    /// </summary>
    public class NRendererEvent
    {
        /// <summary>
        /// The client's renderer event factory, set once the client is connected.
        /// </summary>
        public static object factory;
    }
}
