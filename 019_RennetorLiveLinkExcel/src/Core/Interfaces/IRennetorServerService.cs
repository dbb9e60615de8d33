using System;
using System.Diagnostics;

namespace Rennetor.LiveLink.Excel.Core.Interfaces {
    /// <summary>
    /// Interface for service thatConnect to a RENNETOR server as well as start one
    /// </summary>
    public interface IRennetorServerService : IDisposable {
        /// <summary>
        /// Host and port of the server connection in use.
        /// </summary>
        IAPIEngine APIEngine { get; }

        /// <summary>
        /// Connect to an already running server 
        /// </summary>
        /// <param name="host">Host</param>
        /// <param name="port">Port</param>
        /// <param name="username">Username</param>
        /// <param name="password">Password</param>
        /// <param name="passwordIsHashed">True if password is the hashed version</param>
        /// <returns>True if the connect could be made, false if other way</returns>
        bool Connect(string host, int port, string username, string password, bool passwordIsHashed);

        /// <summary>
        /// Connects without credentials.
        /// </summary>
        bool Connect(string host, int port);

        /// <summary>
        /// Raised while a server start or connection is in progress.
        /// </summary>
        event EventHandler ProgressChanged;

        /// <summary>
        /// The server process started by StartRennetorServer.
        /// </summary>
        Process RennetorProcess { get; }

        bool StartRennetorServer();

        /// <summary>
        /// Ends the current server connection.
        /// </summary>
        void Disconnect();
    }
}
