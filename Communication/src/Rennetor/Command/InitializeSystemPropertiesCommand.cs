namespace Rennetor.Command
{
    /// <summary>
    /// Asks the server to set up the session's system properties.
    /// </summary>
    public class InitializeSystemPropertiesCommand : BridgeCommand
    {
        public InitializeSystemPropertiesCommand()
            : base(CommandType.INITIALIZE_SYSTEM_PROPERTIES)
        {
        }
    }
}
