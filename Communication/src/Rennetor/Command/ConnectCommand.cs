namespace Rennetor.Command
{
    /// <summary>
    /// Opens the session on the server; the first command after the connection is made.
    /// </summary>
    public class ConnectCommand : BridgeCommand
    {
        public ConnectCommand()
            : base(CommandType.CONNECT)
        {
        }
    }
}
