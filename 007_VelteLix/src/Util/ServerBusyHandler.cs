/*
 * Configures waiting on a locked server: TimeOut is the wait limit in milliseconds and defaults to
 * Int64.MaxValue. The virtual hooks run before and after the wait.
 */
using System;

namespace VelteLix.Util
{
    public class ServerBusyHandler
    {
        public long TimeOut { get; private set; }

        public ServerBusyHandler() : this(Int64.MaxValue)
        {

        }

        public ServerBusyHandler(long timeOut)
        {
            TimeOut = timeOut;
        }

        public virtual void PreWaitForServer(String hostName, String userName)
        {

        }

        public virtual void PostWaitForServer(bool serverStillBusy)
        {

        }
    }
}
