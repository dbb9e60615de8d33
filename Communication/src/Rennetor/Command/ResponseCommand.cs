namespace Rennetor.Command
{
    /// <summary>
    /// The client's response to a server command that asked for one.
    /// </summary>
    public class ResponseCommand : BridgeCommand
    {
        public ResponseCommand()
            : base(CommandType.RESPONSE)
        {
        }
    }
}
