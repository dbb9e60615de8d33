using System;
using Rennetor.Command;
using Util;

namespace Rennetor.Communication
{
    /// <summary>
    /// Sends the client's commands to the server.
    /// </summary>
    public interface IBridgeCommandManager : IDisposable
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

        /// <summary>
        /// The server connected to; null when the client runs without one.
        /// </summary>
        CsServerLocator Server { get; set; }

        /// <summary>
        /// The session the server gave the client; "" before it gave one.
        /// </summary>
        string SessionToken { get; }

        /// <summary>
        /// Whether the client is alone in its process with the server apart, so that a reconnect
        /// goes through the connect dialog rather than a new local back end.
        /// </summary>
        bool SingleProcess { get; }

        /// <summary>
        /// Whether a command that blocks the client waits for its answer.
        /// </summary>
        bool IsRunningBlockingCommand { get; }

        /// <summary>
        /// Whether this manager stands for no connection at all.
        /// </summary>
        bool IsNull();
    }
}
