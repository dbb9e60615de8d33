namespace IxteTia
{
    /// <summary>
    /// The outcome of one connect step: OK goes on with the next step, SERVER_BUSY stops and waits
    /// for the busy server's callback, CLOSEDIALOG ends the sequence and closes the connect window.
    /// </summary>
    public enum ApplyResult
    {
        OK,
        SERVER_BUSY,
        CLOSEDIALOG
    }
}
