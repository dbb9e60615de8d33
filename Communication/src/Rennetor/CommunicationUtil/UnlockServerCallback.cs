using System;

namespace Rennetor.CommunicationUtil
{
    /// <summary>
    /// What a client does when another client holds the server: take it over by ending that
    /// client's session (given its session token), or cancel; the authenticate command carries it,
    /// and its answer runs it. NONE offers no take-over.
    /// </summary>
    public class UnlockServerCallback
    {
        public static readonly UnlockServerCallback NONE = new UnlockServerCallback(null, null);

        public Action<string> UnlockServer { get; private set; }

        public UnlockServerCallback(Action<string> unlockServer, Action cancel)
        {
            UnlockServer = unlockServer;
        }
    }
}
