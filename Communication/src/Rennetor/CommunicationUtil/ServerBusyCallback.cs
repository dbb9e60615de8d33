using System;

namespace Rennetor.CommunicationUtil
{
    /// <summary>
    /// What a client does when the server is busy: wait for it, or cancel the connection; the
    /// connect and authenticate commands carry it, and their answer runs it.
    /// </summary>
    public class ServerBusyCallback
    {
        public Action ServerBusy { get; private set; }

        public Action Cancel { get; private set; }

        public ServerBusyCallback(Action serverBusy, Action cancel)
        {
            ServerBusy = serverBusy;
            Cancel = cancel;
        }
    }
}
