using Rennetor.Command;
using RallaVik;
using Rennetor.Logging;

namespace IxteTia.Bridge {

    /// <summary>
    /// A command giving the server host address. Sent from the client to the 
    /// server as a response to the DOCUMENTATION_SERVER_READY command.
    /// </summary>
    public class DocumentationServerStartedCommand : BridgeCommand {

        /// <summary>
        /// Response on a documentation start save message. Sent to the server as a
        /// response to a new_documentationserver_command().
        /// </summary>
        /// <param name="hostName">the server host name</param>
        /// <param name="docPort">the web server port number of the helpserver</param>
        /// <param name="errorMessage">Error message from helpserver</param>
        public DocumentationServerStartedCommand(string hostName, string docPort, string errorMessage) : base(CommandType.DOCUMENTATION_SERVER_READY) {
            // The same host is recorded for both the documentation and the search properties, so
            // later lookups of either reach the help server.
            SystemUtil.SetProperty("cs.dochost", hostName);
            SystemUtil.SetProperty("cs.solrhost", hostName);
            AddParameter("ClientHost", hostName);
            // The first IPv4 address is preferred; with none found, the host address lookup is the
            // fallback, so an empty list still yields a value.
            string[] ips = SystemUtil.GetIPv4Addresses();
            string ip = ips.Length > 0 ? ips[0] : SystemUtil.GetHostAddress();
            AddParameter("ClientIPAddress", ip);
            AddParameter("DocPort", docPort);
            // A null error leaves the parameter out entirely, so the server can tell success by
            // its absence.
            if (errorMessage != null) {
                AddParameter("ErrorMessage", errorMessage);
            }
        }

        /// <summary>
        /// Always CONTROL, whatever the arguments.
        /// </summary>
        public override BridgeCommand.Channel GetLogicalCommunicationChannel() {
            return BridgeCommand.Channel.CONTROL;
        }
    }
}
