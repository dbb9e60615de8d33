namespace Util
{
    /// <summary>
    /// Whether closing a client also shuts the server down; NOT_DEFINED leaves it to the server.
    /// </summary>
    public enum ClientShutdownDecision
    {
        NOT_DEFINED,
        SHUTDOWN
    }
}
