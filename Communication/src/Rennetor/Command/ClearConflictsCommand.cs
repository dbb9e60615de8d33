namespace Rennetor.Command
{
    /// <summary>
    /// Tells the server that the client has seen the conflicts of a model.
    /// </summary>
    public class ClearConflictsCommand : BridgeCommand
    {
        public ClearConflictsCommand(int modelId)
            : base(CommandType.CLEAR_CONFLICTS)
        {
            AddParameter("ModelID", modelId);
        }
    }
}
