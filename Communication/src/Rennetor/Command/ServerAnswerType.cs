namespace Rennetor.Command
{
    /// <summary>
    /// The server's status for a command: done, start the call again, locked by another
    /// client, or too busy to take another client.
    /// </summary>
    public enum ServerAnswerType
    {
        Done,
        Start,
        Locked,
        ServerBusy
    }
}
