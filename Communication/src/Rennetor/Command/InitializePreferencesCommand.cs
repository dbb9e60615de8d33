namespace Rennetor.Command
{
    /// <summary>
    /// Asks the server to load the user's preferences into the session.
    /// </summary>
    public class InitializePreferencesCommand : BridgeCommand
    {
        public InitializePreferencesCommand()
            : base(CommandType.INITIALIZE_PREFERENCES)
        {
        }
    }
}
