using Rennetor.Communication;
using Rennetor.LiveLink.Excel.Core.Interfaces;
using VelteLix.Engine;

namespace Rennetor.LiveLink.Excel.Core
{
    /// <summary>
    /// Host and port of the server that the model API is connected to; empty when it is not.
    /// </summary>
    public class APIEngineUtility : IAPIEngine
    {
        private static global::Util.CsServerLocator Server
        {
            get
            {
                var manager = APIEngine.CommandManager as BridgeCommandManager;
                return manager == null ? null : manager.Server;
            }
        }

        public string Host()
        {
            return Server == null ? string.Empty : Server.getHost();
        }

        public string Port()
        {
            return Server == null ? string.Empty : Server.getPort().ToString();
        }
    }
}
