/*
 * Builds an API method-call command aimed at one model entity. The model ID, object ID, optional
 * location and method name become parameters. Any arguments are serialized once into an in-memory
 * attachment, which GetAttachmentBlock then hands out piece by piece.
 */
using System;
using System.IO;
using Rennetor.Command;

namespace VelteLix.Engine
{
    class ApiMethodCommand : BridgeCommand
    {
        private MemoryStream mem;

        internal ApiMethodCommand(PrimitiveModelEntityImpl entity, string method, object[] args)
            : base(BridgeCommand.CommandType.API_METHOD_CALL)
        {
            AddParameter("ModelID", entity.ModelID);
            AddParameter("ObjectID", entity.ObjectID);
            if (entity.ObjectLocation != null)
            {
                AddParameter("ObjectLocation", entity.ObjectLocation);
            }
            AddParameter("Method", method);
            // Arguments come as type-code/value pairs; an empty array adds neither the attachment
            // nor ArgSize.
            if (args.Length > 0)
            {
                AddAttachment("Arguments");
                Byte[] serArgs = PrimitiveDataTypeSerializer.Serialize(args);
                mem = new MemoryStream(serArgs);
                AddParameter("ArgSize", serArgs.Length);
            }
        }

        public override byte[] GetAttachmentBlock(string tag, int blockSize)
        {
            // Each call continues where the previous one stopped; 2500 bytes with blockSize 1000
            // come out as 1000, 1000 and 500.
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
