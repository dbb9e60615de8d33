using Rennetor.Command;

namespace Rennetor.Communication
{
    /// <summary>
    /// Sends the client's commands to the server.
    /// </summary>
    public interface IBridgeCommandManager
    {
        /// <summary>
        /// Sends the command and waits for its answer; null when the connection failed.
        /// </summary>
        CommandAnswer RunAndWait(BridgeCommand command);

        /// <summary>
        /// Sends the command without waiting; its answer goes to the answer handlers.
        /// </summary>
        void Run(BridgeCommand command);

        void CloseConnection();

        bool IsServerLocked();
    }
}
