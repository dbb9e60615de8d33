/*
 * Wraps a renderer message as a bridge command whose type and channel both follow the message's
 * blocking flag. The message is serialized up front into a list of byte chunks, and
 * GetAttachmentBlock returns them one per call under the Bytes attachment.
 */
using Rennetor.Command;
using System.Collections.Generic;

namespace IxteTia.Bridge
{
    public class RendererMessageCommand : BridgeCommand
    {
        private List<byte[]> bytes;
        private List<byte[]>.Enumerator enumerator;
        private bool isBlocking;
        
        public RendererMessageCommand(RendererMessage msg) : 
                base(msg.isBlocking() ? Rennetor.Command.BridgeCommand.CommandType.BLOCKING_RENDERER_MESSAGE 
                                      : Rennetor.Command.BridgeCommand.CommandType.NOT_BLOCKING_RENDERER_MESSAGE)
        {
            AddParameter("MessageType", msg.MessageType);

            AddAttachment("Bytes");
            isBlocking = msg.isBlocking();
            bytes = msg.Serialize(1000000);
            enumerator = bytes.GetEnumerator();

            MessageMergeId = msg.getMessageMergeId();
        }

        public override byte[] GetAttachmentBlock(string name, int blockSize)
        {
            // After the last chunk an empty array is returned and the enumerator restarts, so the
            // chunks can be read again from the start; the name argument is not used.
            byte[] result = (enumerator.MoveNext()) ? enumerator.Current : new byte[0];
            if (result.Length == 0)
            {
                enumerator = bytes.GetEnumerator(); 
            }
                
            return result;
        }

        public override Rennetor.Command.BridgeCommand.Channel GetLogicalCommunicationChannel()
        {
            if (!isBlocking)
                return Rennetor.Command.BridgeCommand.Channel.NONBLOCKING_REVERSED;

            return Rennetor.Command.BridgeCommand.Channel.BLOCKING;
        }
    }
}
