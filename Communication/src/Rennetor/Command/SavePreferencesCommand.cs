namespace Rennetor.Command
{
    /// <summary>
    /// Asks the server to write the session's preferences to disk.
    /// </summary>
    public class SavePreferencesCommand : BridgeCommand
    {
        public SavePreferencesCommand()
            : base(CommandType.SAVE_PREFERENCES)
        {
        }
    }
}
