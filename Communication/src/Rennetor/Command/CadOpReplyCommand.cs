namespace Rennetor.Command
{
    /// <summary>
    /// The reply to a CAD operation the server asked the client to run; the operation's results are its parameters.
    /// </summary>
    public class CadOpReplyCommand : BridgeCommand
    {
        public CadOpReplyCommand()
            : base(CommandType.CAD_OP_REPLY)
        {
        }
    }
}
