/*
 * Satisfies the client-blocker interface with a Block method that ignores both of its arguments.
 */
using Rennetor.Command;
using Rennetor.Communication;

namespace VelteLix.Engine
{
    class APIClientBlocker : IClientBlocker
    {
        public void Block(BridgeCommand command, bool block)
        {

        }
    }
}
