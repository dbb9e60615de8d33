/*
 * Builds GET_CONTEXTMENU bridge requests, each carrying clipboard text plus one of three things: a
 * context flag, a model-builder selection, or a tag with optional view, container, context,
 * manager and name details. A selection of more than 1000 tags is moved into a
 * ModelEntityTagsAttachment, whose bytes are then handed out through GetAttachmentBlock; smaller
 * selections travel as a plain parameter. The isBlocking flag picks the channel the command goes
 * over.
 */
namespace IxteTia.Bridge
{
    public class GetContextMenuCommand : MainWindowClipBoardCommand
    {
        /// <summary>
        /// Public and writable, so a caller can switch the channel after construction;
        /// GetLogicalCommunicationChannel reads it.
        /// </summary>
        public bool isBlocking;
        /// <summary>
        /// Set only by the selection constructor when the selection holds more than 1000 tags; null
        /// otherwise.
        /// </summary>
        private ModelEntityTagsAttachment attachment;

        public GetContextMenuCommand(MainWindow mainWindow) : base(mainWindow, Rennetor.Command.BridgeCommand.CommandType.GET_CONTEXTMENU)
        {
            isBlocking = true;
            AddClipBoardText();
            AddParameter("UseContext", true);
        }

        public GetContextMenuCommand(MainWindow mainWindow, string[] modelBuilderSelection, int contextMenuCounter)
            : base(mainWindow, Rennetor.Command.BridgeCommand.CommandType.GET_CONTEXTMENU)
        {
            isBlocking = true;
            this.AddClipBoardText();
            // Example: 1500 tags go into the attachment, which also registers the ModelEntityTags
            // attachment and a size parameter on this command; 1000 tags or fewer stay a
            // parameter.
            if (modelBuilderSelection.Length > 1000)
            {
                attachment = new ModelEntityTagsAttachment(this, modelBuilderSelection);
            }
            else
            {
                AddParameter("ModelEntityTags", modelBuilderSelection);
            }
            AddParameter("ContextMenuCounter", contextMenuCounter);
        }

        public GetContextMenuCommand(MainWindow mainWindow, string tag, string fullName, string viewTag) : this(mainWindow, tag, fullName, viewTag, true)
        { }

        public GetContextMenuCommand(MainWindow mainWindow, string tag, string manager, string fullName, string viewTag) : this(mainWindow, tag, null, viewTag, null, null, manager, fullName, true)
        { }

        public GetContextMenuCommand(MainWindow mainWindow, string tag, string fullName, string viewTag, bool isBlocking)
            : this(mainWindow, tag, null, viewTag, null, null, null, fullName, isBlocking)
        {
        }

        /// <summary>
        /// All tag-based constructors end here; null optional values are left out, while Tag is
        /// always added.
        /// </summary>
        public GetContextMenuCommand(MainWindow mainWindow, string tag, string viewContainer,
                                     string viewTag, string contextTag, string actionContext, string manager, string fullName, bool isBlocking)
            : base(mainWindow, Rennetor.Command.BridgeCommand.CommandType.GET_CONTEXTMENU)
        {
            this.isBlocking = isBlocking;
            this.AddClipBoardText();
            AddParameter("Tag", tag);
            if (viewTag != null)
                AddParameter("ViewTag", viewTag);
            if (viewContainer != null)
                AddParameter("ViewContainer", viewContainer);
            if (contextTag != null)
                AddParameter("ContextTag", contextTag);
            if (actionContext != null)
                AddParameter("Context", actionContext);
            if (manager != null)
                AddParameter("Manager", manager);
            if (fullName != null)
                AddParameter("FullName", fullName);
        }

        public override byte[] GetAttachmentBlock(string tag, int blockSize)
        {
            // Only the ModelEntityTags attachment is served from the local attachment object,
            // which exists only when the selection was large.
            if (tag == "ModelEntityTags")
            {
                return attachment.GetAttachmentBlock(blockSize);
            }
            else
            {
                return base.GetAttachmentBlock(tag, blockSize);
            }
        }

        public override Rennetor.Command.BridgeCommand.Channel GetLogicalCommunicationChannel()
        {
            if (!isBlocking)
                return Rennetor.Command.BridgeCommand.Channel.RENDERER_COMMAND_PRIORITY;
            else
                return Rennetor.Command.BridgeCommand.Channel.BLOCKING;
        }
    }
}
