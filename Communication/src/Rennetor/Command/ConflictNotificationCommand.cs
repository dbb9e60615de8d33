namespace Rennetor.Command
{
    /// <summary>
    /// Tells the server whether the client wants to hear of models changed by others.
    /// </summary>
    public class ConflictNotificationCommand : BridgeCommand
    {
        public ConflictNotificationCommand(bool enable)
            : base(CommandType.CONFLICT_NOTIFICATION)
        {
            AddParameter("Enable", enable);
        }
    }
}
