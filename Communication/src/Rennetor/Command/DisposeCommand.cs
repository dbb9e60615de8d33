namespace Rennetor.Command
{
    /// <summary>
    /// Tells the server that the client lets go of the session; once it is sent, the manager
    /// drops the commands that are ignored after dispose.
    /// </summary>
    public class DisposeCommand : BridgeCommand
    {
        public DisposeCommand()
            : base(CommandType.DISPOSE)
        {
        }
    }
}
