/*
 * Serializes a large tag array into a memory stream once, registers it with its byte size on the
 * command, and then returns it in blocks on successive calls.
 */
using Rennetor.CommunicationUtil;
using System.IO;

namespace IxteTia.Bridge
{
    public class ModelEntityTagsAttachment
    {
        MemoryStream mem;
        public ModelEntityTagsAttachment(Rennetor.Command.BridgeCommand command, string[] modelEntityTags)
        {
            command.AddAttachment("ModelEntityTags");
            mem = new MemoryStream();
            mem.WriteByte(1);
            DataTypeSerializer.writeStringArray(mem, modelEntityTags);
            // Rewinding makes the first block read start at the leading byte.
            mem.Position = 0;
            command.AddParameter("ModelEntityTagsSize", (double)mem.Length);
        }

        public byte[] GetAttachmentBlock(int blockSize)
        {
            long bytesToRead = mem.Length - mem.Position;
            int currentSize = (bytesToRead > blockSize) ? blockSize : (int)bytesToRead;
            byte[] result = new byte[currentSize];
            mem.Read(result, 0, currentSize);
            // An empty block marks the end and rewinds the stream, so the whole attachment can be
            // read again.
            if (currentSize == 0)
            {
                mem.Position = 0;
            }
            return result;
        }
    }
}
