using Rennetor.Command;

namespace Rennetor.Communication
{
    /// <summary>
    /// Blocks the client's input while a command waits for its answer, and frees it after.
    /// </summary>
    public interface IClientBlocker
    {
        void Block(BridgeCommand command, bool block);
    }
}
