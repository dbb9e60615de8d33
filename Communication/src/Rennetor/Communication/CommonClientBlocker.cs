using System.Threading;
using Rennetor.Command;

namespace Rennetor.Communication
{
    /// <summary>
    /// The blocker every client shares beside its own: it keeps whether a command blocks the
    /// client, for those that ask outside the client's windows.
    /// </summary>
    public class CommonClientBlocker : IClientBlocker
    {
        private int blocked;

        public bool IsBlocked
        {
            get { return blocked > 0; }
        }

        public void Block(BridgeCommand command, bool block)
        {
            if (block)
            {
                Interlocked.Increment(ref blocked);
            }
            else
            {
                Interlocked.Decrement(ref blocked);
            }
        }
    }
}
