using System;
using System.Collections.Generic;
using Rennetor.Command;
using Rennetor.NData;

namespace Rennetor.Communication
{
    /// <summary>
    /// Receives what the server sends besides the answers that a waiting command takes.
    /// </summary>
    public interface ICommandAnswerHandler
    {
        /// <summary>
        /// An answer to a command that nobody waits for.
        /// </summary>
        void QueueAnswer(CommandAnswer data);

        /// <summary>
        /// The answer to the connection's first command.
        /// </summary>
        void HandleConnection(CommandAnswer answer);

        void HandleEventData(BridgeCommand command, CommandAnswer data, bool runAndWait);

        void HandleRendererEventType(int eventType, byte[] bytes);

        void HandleRendererDataBlock(byte[] bytes);

        /// <summary>
        /// A command the server sends on its own.
        /// </summary>
        void HandleServerCommand(CommandAnswer data);

        void HandleConflict(List<NConflict> conflicts);

        /// <summary>
        /// The server answered that another client holds it.
        /// </summary>
        void HandleServerLocked(ICommunicationErrorHandler communicationErrorHandler, BridgeCommand command, NServerLockedInfo lockedInfo, bool runAndWait);

        void HandleLowPriorityError(BridgeCommand command, Exception exception);
    }
}
