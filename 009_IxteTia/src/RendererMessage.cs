using System;
using System.Collections.Generic;

namespace IxteTia
{
    /// <summary>
    /// A message from the client's renderer to the server's. It is sent blocking or not, and
    /// messages with the same merge id may be merged by the transport (the newest wins).
    /// </summary>
    public class RendererMessage
    {
        private readonly byte[] data;
        private readonly bool blocking;
        private readonly int messageMergeId;

        public RendererMessage(int messageType, byte[] data, bool blocking, int messageMergeId)
        {
            MessageType = messageType;
            this.data = data ?? new byte[0];
            this.blocking = blocking;
            this.messageMergeId = messageMergeId;
        }

        public int MessageType { get; private set; }

        public bool isBlocking()
        {
            return blocking;
        }

        public int getMessageMergeId()
        {
            return messageMergeId;
        }

        /// <summary>
        /// The data in order, in chunks of at most chunkSize bytes; the last may be shorter. An
        /// empty message gives no chunk.
        /// </summary>
        public List<byte[]> Serialize(int chunkSize)
        {
            List<byte[]> chunks = new List<byte[]>();
            for (int offset = 0; offset < data.Length; offset += chunkSize)
            {
                byte[] chunk = new byte[Math.Min(chunkSize, data.Length - offset)];
                Array.Copy(data, offset, chunk, 0, chunk.Length);
                chunks.Add(chunk);
            }
            return chunks;
        }
    }
}
