namespace Rennetor.Command
{
    /// <summary>
    /// Initializes the session with the client's connection history and remembered users.
    /// </summary>
    public class BasicInitializeCommand : BridgeCommand
    {
        public BasicInitializeCommand(CommandType type, bool reinitialize, string[] userHistory, string[] nameAndPassword)
            : base(type)
        {
            AddParameter("Reinitialize", reinitialize);
            AddParameter("UserHistory", userHistory);
            AddParameter("NameAndPassword", nameAndPassword);
        }
    }
}
