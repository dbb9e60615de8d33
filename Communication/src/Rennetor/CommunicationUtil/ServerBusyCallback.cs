using System;

namespace Rennetor.CommunicationUtil
{
    /// <summary>
    /// What a client does when the server is busy: wait for it, or cancel the connection; the
    /// connect and authenticate commands carry it.
    /// </summary>
    public class ServerBusyCallback
    {
        public ServerBusyCallback(Action serverBusy, Action cancel)
        {
        }
    }
}
