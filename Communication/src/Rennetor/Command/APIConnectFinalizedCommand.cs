namespace Rennetor.Command
{
    /// <summary>
    /// Tells the server that the API client's connect sequence is complete.
    /// </summary>
    public class APIConnectFinalizedCommand : BridgeCommand
    {
        public APIConnectFinalizedCommand()
            : base(CommandType.API_CONNECT_FINALIZED)
        {
        }
    }
}
