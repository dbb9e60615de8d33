namespace Rennetor.Command
{
    /// <summary>
    /// Follows the initialize command once the client has set itself up.
    /// </summary>
    public class BasicPostInitializeCommand : BridgeCommand
    {
        public BasicPostInitializeCommand(CommandType type)
            : base(type)
        {
        }
    }
}
