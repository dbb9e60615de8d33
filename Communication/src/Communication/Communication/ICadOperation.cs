using Rennetor.Communication;
using Rennetor.NData;

namespace Communication.Communication
{
    /// <summary>
    /// Runs the CAD operations the server asks the client for, and replies through the manager.
    /// </summary>
    public interface ICadOperation
    {
        IBridgeCommandManager CommandManager { get; set; }

        void HandleOperation(NCadOperation operation);
    }
}
