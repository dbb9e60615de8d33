using System;
using System.Collections.Generic;
using Rennetor.Command;
using Rennetor.Communication;
using Rennetor.NData;
using global::Communication.Communication;

namespace Rennetor.CommunicationUtil
{
    /// <summary>
    /// Handles the server commands every client shares: a file handed to the client is kept by
    /// the file manager, and a CAD operation runs on the client's CAD operation handler, which
    /// replies through the file manager's command manager.
    /// </summary>
    public class CommonCommandAnswerHandler : ICommandAnswerHandler
    {
        private readonly FileManager fileManager;
        private readonly ICadOperation cadOperation;

        public CommonCommandAnswerHandler(FileManager fileManager, ICadOperation cadOperation)
        {
            this.fileManager = fileManager;
            this.cadOperation = cadOperation;
        }

        public void HandleServerCommand(CommandAnswer data)
        {
            if (data.FileName != null && fileManager != null)
            {
                fileManager.SaveTemporaryFile(data.FileName, data.FileContent);
            }
            if (data.CadOperation != null && cadOperation != null)
            {
                cadOperation.CommandManager = fileManager.CommandManager;
                cadOperation.HandleOperation(data.CadOperation);
            }
        }

        public void QueueAnswer(CommandAnswer data) { }

        public void HandleConnection(CommandAnswer answer) { }

        public void HandleEventData(BridgeCommand command, CommandAnswer data, bool runAndWait) { }

        public void HandleRendererEventType(int eventType, byte[] bytes) { }

        public void HandleRendererDataBlock(byte[] bytes) { }

        public void HandleConflict(List<NConflict> conflicts) { }

        public void HandleServerLocked(ICommunicationErrorHandler communicationErrorHandler, BridgeCommand command, NServerLockedInfo lockedInfo, bool runAndWait) { }

        public void HandleLowPriorityError(BridgeCommand command, Exception exception) { }
    }
}
