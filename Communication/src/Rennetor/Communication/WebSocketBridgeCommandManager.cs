using System;
using System.Collections.Generic;
using System.IO;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using RallaVik;
using Rennetor.Command;
using Rennetor.Logging;
using Rennetor.NData;
using Util;

namespace Rennetor.Communication
{
    /// <summary>
    /// The client's connection to the server over a WebSocket at the address the server locator
    /// builds (ws[s]://host:port/base/webbridge/websocket), one JSON text message a command or
    /// answer.
    /// </summary>
    public class WebSocketBridgeCommandManager : ChannelBasedCommandManager
    {
        private readonly object sendLock = new object();
        private ClientWebSocket socket;
        private volatile bool connected;
        private readonly List<ILostConnectionListener> lostConnectionListeners = new List<ILostConnectionListener>();

        /// <summary>
        /// The message shown when the connection is lost, as a locale key.
        /// </summary>
        public string LostConnectionMessage { get; private set; }

        public bool IsGraphicsServer { get; private set; }

        public override bool IsConnected
        {
            get { return connected; }
        }

        /// <summary>
        /// The listener hears when the connection is lost, after the error handler.
        /// </summary>
        public void RegisterLostConnectionListener(ILostConnectionListener listener)
        {
            lock (lostConnectionListeners)
            {
                lostConnectionListeners.Add(listener);
            }
        }

        public WebSocketBridgeCommandManager(ICommandAnswerHandler[] answerHandlers, IClientBlocker clientBlocker, ICommunicationErrorHandler errorHandler, string lostConnectionMessage = null)
            : base(answerHandlers, clientBlocker, errorHandler)
        {
            LostConnectionMessage = lostConnectionMessage ?? "Lost_connection_to_server";
        }

        /// <summary>
        /// Connects to the server unless connected, and tells it the client's type (the server may
        /// take it for another) and, where given, the session to start ("new=id|title") or the
        /// earlier sessions to end. Returns the
        /// server's answer for a new session (JSON with its "uris"), "" without one, and "failed"
        /// when the server could not be reached or refused.
        /// </summary>
        public string NewClient(CsServerLocator server, ClientType clientType, string newSession, string staleSessionToken = null, string disconnectSessionToken = null)
        {
            Server = server;
            ClientType = clientType;
            if (!connected && !Open(server.getWebsocketUri()))
            {
                return "failed";
            }
            BridgeCommand command = new BridgeCommand(BridgeCommand.CommandType.NEW_CLIENT);
            command.AddParameter("ClientType", clientType.ToString());
            command.AddParameter("Session", newSession);
            command.AddParameter("StaleSessionToken", staleSessionToken);
            command.AddParameter("DisconnectSessionToken", disconnectSessionToken);
            CommandAnswer answer = RunAndWait(command);
            if (answer == null || answer.Error != null)
            {
                return "failed";
            }
            SessionToken = answer.SessionToken ?? "";
            IsGraphicsServer = answer.IsGraphicsServer;
            ClientType = answer.ClientType ?? clientType;
            return answer.Jsonmap ?? "";
        }

        /// <summary>
        /// Moves the connection to the first of the addresses that a new session's answer gave
        /// which accepts it; the client signs in there again.
        /// </summary>
        public void ReInitDesktopServerConnection(string[] uris, ClientType clientType, string staleSessionToken)
        {
            Close();
            foreach (string uri in uris)
            {
                if (Open(new Uri(uri)))
                {
                    break;
                }
            }
            NewClient(Server, clientType, null, staleSessionToken);
        }

        public override void CloseConnection()
        {
            Close();
        }

        protected override void Send(string message)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(message);
            lock (sendLock)
            {
                socket.SendAsync(new ArraySegment<byte>(bytes), WebSocketMessageType.Text, true, CancellationToken.None).Wait();
            }
        }

        /// <summary>
        /// A failure to connect, or no connection within the timeout settings' time, goes to the
        /// error handler.
        /// </summary>
        private bool Open(Uri uri)
        {
            ClientWebSocket newSocket = new ClientWebSocket();
            try
            {
                if (!newSocket.ConnectAsync(uri, CancellationToken.None).Wait(timeoutSettings.ConnectMilliseconds))
                {
                    throw new CsException("Failed_to_connect_to_server");
                }
            }
            catch (Exception ex)
            {
                newSocket.Dispose();
                errorHandler.HandleCommunicationException(ex is AggregateException ? ex.InnerException : ex);
                return false;
            }
            socket = newSocket;
            connected = true;
            Thread receiver = new Thread(() => ReceiveLoop(newSocket));
            receiver.IsBackground = true;
            receiver.Start();
            return true;
        }

        /// <summary>
        /// Ends the connection the client's own way: nobody is told of a loss.
        /// </summary>
        private void Close()
        {
            ClientWebSocket closing = socket;
            socket = null;
            connected = false;
            if (closing == null)
            {
                return;
            }
            try
            {
                closing.CloseAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None).Wait(2000);
            }
            catch (Exception ex)
            {
                Logger.Log(ex.Message);
            }
            closing.Dispose();
        }

        private void ReceiveLoop(ClientWebSocket receiving)
        {
            Exception reason = null;
            byte[] buffer = new byte[65536];
            MemoryStream message = new MemoryStream();
            try
            {
                while (true)
                {
                    WebSocketReceiveResult result = receiving.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None).Result;
                    if (result.MessageType == WebSocketMessageType.Close)
                    {
                        break;
                    }
                    message.Write(buffer, 0, result.Count);
                    if (result.EndOfMessage)
                    {
                        Receive(Encoding.UTF8.GetString(message.ToArray()));
                        message.SetLength(0);
                    }
                }
            }
            catch (Exception ex)
            {
                reason = ex is AggregateException ? ex.InnerException : ex;
            }
            // Only the current connection's end is a loss; a closed or replaced one is not.
            if (receiving == socket)
            {
                connected = false;
                CsException lost = new CsException(LostConnectionMessage);
                if (reason != null)
                {
                    Logger.Log(reason.Message);
                }
                ConnectionLost(lost);
                List<ILostConnectionListener> listeners;
                lock (lostConnectionListeners)
                {
                    listeners = new List<ILostConnectionListener>(lostConnectionListeners);
                }
                foreach (ILostConnectionListener listener in listeners)
                {
                    listener.LostConnection();
                }
            }
        }
    }
}
