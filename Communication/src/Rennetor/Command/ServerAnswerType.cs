namespace Rennetor.Command
{
    /// <summary>
    /// The server's status for a command: done, start the call again, or locked by another client.
    /// </summary>
    public enum ServerAnswerType
    {
        Done,
        Start,
        Locked
    }
}
