using Rennetor.Communication;
using CsServerLocator = Util.CsServerLocator;

namespace IxteTia
{
    /// <summary>
    /// One step of the connect sequence that ConnectWindow runs in order on the new command
    /// manager (connect, session info, upload, initialize...). The result tells the window whether
    /// to go on with the next step, wait for a busy server, or close.
    /// </summary>
    public interface IConnectWindowApplyOperation
    {
        ApplyResult Apply(ConnectWindow connectWindow, IBridgeCommandManager mgr, CsServerLocator server);
    }
}
