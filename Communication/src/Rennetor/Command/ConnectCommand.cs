using Rennetor.CommunicationUtil;

namespace Rennetor.Command
{
    /// <summary>
    /// Opens the session on the server; the first command after the connection is made.
    /// </summary>
    public class ConnectCommand : BridgeCommand
    {
        /// <summary>
        /// What to do when the server answers that it is busy; the answer runs it.
        /// </summary>
        public ServerBusyCallback ServerBusyCallback { get; set; }

        public ConnectCommand()
            : base(CommandType.CONNECT)
        {
        }
    }
}
