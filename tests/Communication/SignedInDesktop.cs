using System;
using RallaVik;
using Rennetor.Command;
using Rennetor.Communication;
using Util;

namespace Tests.Communication
{
    /// <summary>
    /// Tests of the desktop's traffic: a client signed in to the server stand-in, which writes each
    /// command it receives out as "COMMAND type channel parameters".
    /// </summary>
    public abstract class SignedInDesktop : IDisposable
    {
        internal readonly ServerStandIn server = new ServerStandIn();
        protected readonly WebSocketBridgeCommandManager manager;

        protected SignedInDesktop(params ICommandAnswerHandler[] handlers)
        {
            manager = new WebSocketBridgeCommandManager(handlers, null, new RecordingErrorHandler());
            manager.NewClient(CsServerLocator.of("localhost", server.Port, false), ClientType.NORMAL, null);
            manager.Username = "alice";
            manager.PasswordHash = new string(SecurityUtil.Encrypt("secret".ToCharArray()));
            manager.RunAndWait(new ConnectCommand());
            manager.RunAndWait(AutenticateCommandBase.create(manager, null, null));
        }

        public void Dispose()
        {
            manager.Dispose();
            server.Dispose();
        }

        protected string[] Received()
        {
            string[] line = server.ReadLine(10000).Split(new[] { ' ' }, 4);
            return new[] { line[1], line[2], line[3] };
        }
    }
}
