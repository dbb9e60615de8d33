using System;
using System.Collections.Generic;

namespace Rennetor.Command
{
    /// <summary>
    /// A command the client sends to the server: its type, named parameters and named attachments
    /// whose bytes the command hands out block by block when it is sent.
    /// </summary>
    public class BridgeCommand
    {
        public enum CommandType
        {
            NEW_CLIENT,
            CONNECT,
            AUTHENTICATE,
            SERVICE,
            INITIALIZE_SYSTEM_PROPERTIES,
            INITIALIZE_PREFERENCES,
            INITIALIZE,
            POST_INITIALIZE,
            CONFLICT_NOTIFICATION,
            API_CONNECT_FINALIZED,
            SAVE_PREFERENCES,
            CLEAR_CONFLICTS,
            RESPONSE,
            SERVER_LOCKED,
            API_UTIL_CALL,
            API_METHOD_CALL,
            LOOP,
            CAD_OP_REPLY
        }

        public CommandType Type { get; private set; }

        public Dictionary<string, object> Parameters { get; private set; }

        public List<string> Attachments { get; private set; }

        public BridgeCommand(CommandType type)
        {
            Type = type;
            Parameters = new Dictionary<string, object>();
            Attachments = new List<string>();
        }

        /// <summary>
        /// A parameter added again under the same name replaces the earlier value.
        /// </summary>
        public void AddParameter(string name, object value)
        {
            Parameters[name] = value;
        }

        public void AddAttachment(string tag)
        {
            Attachments.Add(tag);
        }

        /// <summary>
        /// Returns the next block of at most blockSize bytes of the attachment; an empty block
        /// ends it.
        /// </summary>
        public virtual byte[] GetAttachmentBlock(string tag, int blockSize)
        {
            return new byte[0];
        }

        public virtual bool IsAPICommand()
        {
            return false;
        }
    }
}
