using Rennetor.Command;
using Util;

namespace Rennetor.Communication
{
    /// <summary>
    /// The manager of a client with no connection: commands go nowhere and get no answer.
    /// </summary>
    public class NullBridgeCommandManager : IBridgeCommandManager
    {
        public CsServerLocator Server { get; set; }

        public string SessionToken
        {
            get { return ""; }
        }

        public bool SingleProcess
        {
            get { return false; }
        }

        public bool IsRunningBlockingCommand
        {
            get { return false; }
        }

        public CommandAnswer RunAndWait(BridgeCommand command)
        {
            return null;
        }

        public void Run(BridgeCommand command)
        {
        }

        public void CloseConnection()
        {
        }

        public bool IsServerLocked()
        {
            return false;
        }

        public bool IsNull()
        {
            return true;
        }

        public void Dispose()
        {
        }
    }
}
