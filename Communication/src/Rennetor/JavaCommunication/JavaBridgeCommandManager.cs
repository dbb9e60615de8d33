using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using RallaVik;
using Rennetor.Command;
using Rennetor.Communication;
using Rennetor.Logging;
using Util;

namespace Rennetor.JavaCommunication
{
    /// <summary>
    /// The desktop's local mode: the manager starts the installation's local back end
    /// (&lt;root&gt;/bin/&lt;arch&gt;/rennetorbackend.exe, the JVM with the back end) with the JVM
    /// arguments, "-port" and a free local port, and "-devplugins" for the plug-ins under
    /// development, then speaks to it over the WebSocket transport. Closing the connection ends
    /// the back end.
    /// </summary>
    public class JavaBridgeCommandManager : WebSocketBridgeCommandManager
    {
        private const int ExitMilliseconds = 10000;

        private readonly Process backEnd;

        /// <summary>
        /// The desktop and its back end on one machine: a server-requested disconnect goes through
        /// the connect dialog to a server, leaving the local back end.
        /// </summary>
        public override bool SingleProcess
        {
            get { return true; }
        }

        public JavaBridgeCommandManager(ICommandAnswerHandler[] answerHandlers, IClientBlocker[] blockers, ICommunicationErrorHandler errorHandler, bool devPlugins, List<string> jvmArgs)
            : base(answerHandlers, new ClientBlockers(blockers), errorHandler)
        {
            int port = ServerLaunchUtil.GetNextAvailablePortNumber(2036);
            List<string> args = new List<string>(jvmArgs) { "-port", port.ToString() };
            if (devPlugins)
            {
                args.Add("-devplugins");
            }
            backEnd = Process.Start(new ProcessStartInfo(Path.Combine(SystemUtil.GetCsRoot(), "bin", SystemUtil.GetArch(), "rennetorbackend.exe"),
                string.Join(" ", args.Select(arg => "\"" + arg + "\"")))
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            });
            // The back end's output goes to the client's log.
            backEnd.OutputDataReceived += (sender, e) =>
            {
                if (e.Data != null)
                {
                    Logger.Log(e.Data);
                }
            };
            backEnd.BeginOutputReadLine();
            ServerLaunchUtil.WaitForPort(port);
            NewClient(CsServerLocator.of("localhost", port, false), ClientType.NORMAL, null);
        }

        /// <summary>
        /// The back end ends once its desktop has gone; one that does not is ended.
        /// </summary>
        public override void CloseConnection()
        {
            base.CloseConnection();
            if (!backEnd.WaitForExit(ExitMilliseconds))
            {
                backEnd.Kill();
                backEnd.WaitForExit();
            }
        }

        /// <summary>
        /// Hands each block and release to all of the client's blockers.
        /// </summary>
        private class ClientBlockers : IClientBlocker
        {
            private readonly IClientBlocker[] blockers;

            public ClientBlockers(IClientBlocker[] blockers)
            {
                this.blockers = blockers;
            }

            public void Block(BridgeCommand command, bool block)
            {
                foreach (IClientBlocker blocker in blockers)
                {
                    blocker.Block(command, block);
                }
            }
        }
    }
}
