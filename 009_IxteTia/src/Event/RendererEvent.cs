using System.IO;

namespace IxteTia.Event
{
    /// <summary>
    /// A renderer event of a given type whose data is the concatenation of the blocks it was fed.
    /// </summary>
    public class RendererEvent : IRendererEvent
    {
        private readonly MemoryStream data = new MemoryStream();

        public RendererEvent(int eventType)
        {
            EventType = eventType;
        }

        public int EventType { get; private set; }

        public byte[] Data
        {
            get { return data.ToArray(); }
        }

        public void Deserialize(byte[] bytes)
        {
            data.Write(bytes, 0, bytes.Length);
        }
    }
}
