using Util;

namespace Rennetor.Command
{
    /// <summary>
    /// Ends the server side of the client, with the shutdown decision the server gave, if any.
    /// </summary>
    public class ExitCommand : BridgeCommand
    {
        public ExitCommand()
            : this(ClientShutdownDecision.NOT_DEFINED)
        {
        }

        public ExitCommand(ClientShutdownDecision clientShutdownDecision)
            : base(CommandType.EXIT)
        {
            AddParameter("ClientShutdownDecision", clientShutdownDecision.ToString());
        }
    }
}
