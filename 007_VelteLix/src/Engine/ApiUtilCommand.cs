/*
 * Builds a utility-call command that carries only a method name, with no target entity. Any
 * arguments are serialized into an attachment that is read out in blocks.
 */
using System;
using System.IO;
using Rennetor.Command;

namespace VelteLix.Engine
{
    class ApiUtilCommand : BridgeCommand
    {
        private MemoryStream mem;

        internal ApiUtilCommand(string method, object[] args)
            : base(BridgeCommand.CommandType.API_UTIL_CALL)
        {
            AddParameter("Method", method);
            if (args.Length > 0)
            {
                AddAttachment("Arguments");
                Byte[] serArgs = PrimitiveDataTypeSerializer.Serialize(args);
                mem = new MemoryStream(serArgs);
                AddParameter("ArgSize", serArgs.Length);
            }
        }

        /// <summary>
        /// Reads the next slice from the current stream position; once all bytes are consumed, each
        /// further call returns an empty array.
        /// </summary>
        public override byte[] GetAttachmentBlock(string tag, int blockSize)
        {
            long remaining = mem.Length - mem.Position;
            int currentBlockSize = remaining > blockSize ? blockSize : (int)remaining;
            byte[] attachment = new byte[currentBlockSize];
            mem.Read(attachment, 0, currentBlockSize);
            return attachment;
        }

        public override bool IsAPICommand()
        {
            return true;
        }
    }
}
