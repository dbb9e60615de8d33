using System.IO;
using Rennetor.CommunicationUtil;

namespace Rennetor.Command {

    /// <summary>
    /// A command sending clipboard responses.
    /// </summary>
    /// <example>
    /// <code>
    /// GetClipboardCommand cmd = this.getClipboardCommand();
    /// ClipboardResponseCommand resp = new ClipboardResponseCommand(Clipboard.GetText());
    /// resp.setID(cmd.getID());
    /// this.sendCommand(resp);
    /// </code>
    /// </example>
    public class ClipboardResponseCommand : BridgeCommand {

        /// <summary>
        /// Holds the whole serialized reply; GetAttachmentBlock reads it forward, so every block
        /// consumed is gone for good.
        /// </summary>
        private MemoryStream mem;

        /// <summary>
        /// ClipboardResponse Command, which gives the reply after the
        /// requested copy to or paste from the client's clipboard from a
        /// GetClipboardCommand command.
        /// </summary>
        public ClipboardResponseCommand(string text) : base(CommandType.COPY_PASTE_CLIPBOARD) {
            AddAttachment("ClipBoardText");
            mem = new MemoryStream();
            // A leading marker byte of 1 comes before the string, and it counts in the reported
            // size.
            mem.WriteByte((byte) 1);
            DataTypeSerializer.writeString(mem, text);
            // Rewound so the block reads start at the marker byte rather than at the end of the
            // stream.
            mem.Position = 0;
            // Size is sent as a double and covers marker plus serialized string; for example a
            // 4-byte string encoding gives 5.
            AddParameter("ClipBoardSize", (double) mem.Length);
        }

        /// <summary>
        /// Returns at most blockSize bytes from the current position; once the stream is used up it
        /// returns an empty array.
        /// </summary>
        public override byte[] GetAttachmentBlock(string tag, int blockSize) {
            long remainingBytesToRead = mem.Length - mem.Position;
            // The cast to int holds because the result never exceeds blockSize.
            int numberOfBytesToRead = (int)((remainingBytesToRead > blockSize) ? blockSize : remainingBytesToRead);
            byte[] block = new byte[numberOfBytesToRead];
            mem.Read(block, 0, numberOfBytesToRead);
            return block;
        }

        public override BridgeCommand.Channel GetLogicalCommunicationChannel() {
            return BridgeCommand.Channel.CONTROL;
        }
    }
}
