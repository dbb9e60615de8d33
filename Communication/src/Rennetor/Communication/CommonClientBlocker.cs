using Rennetor.Command;

namespace Rennetor.Communication
{
    /// <summary>
    /// The blocker every client has beside its own (the desktop's); it blocks nothing itself.
    /// </summary>
    public class CommonClientBlocker : IClientBlocker
    {
        public void Block(BridgeCommand command, bool block)
        {
        }
    }
}
