namespace Rennetor.Command
{
    /// <summary>
    /// Asks the server to close the client's temporary views before the client lets go of it.
    /// </summary>
    public class CloseAllTemporaryViewsCommand : BridgeCommand
    {
        public CloseAllTemporaryViewsCommand()
            : base(CommandType.CLOSE_ALL_TEMPORARY_VIEWS)
        {
        }
    }
}
