/*
 * Reports the current model entity selection with REPORT_CONTEXT, moving more than 1000 tags into
 * a ModelEntityTagsAttachment and sending fewer as a parameter.
 */
namespace IxteTia.Bridge
{
    public class SetContextCommand : MainWindowCommand
    {
        ModelEntityTagsAttachment attachment;
        public SetContextCommand(MainWindow mainWindow, string[] modelEntityTags) : base(mainWindow, Rennetor.Command.BridgeCommand.CommandType.REPORT_CONTEXT)
        {
            if (modelEntityTags.Length > 1000)
            {
                attachment = new ModelEntityTagsAttachment(this, modelEntityTags);
            }
            else
            {
                AddParameter("ModelEntityTags", modelEntityTags);
            }
        }

        public override byte[] GetAttachmentBlock(string tag, int blockSize)
        {
            // Every attachment request goes to the attachment whatever the tag; that object exists
            // only when more than 1000 tags were given.
            return attachment.GetAttachmentBlock(blockSize);
        }
    }
}
