/*
 * Sends a session token as the Session parameter of a ResumeLicenseConnReestCommand over the
 * CLIENT_IMPORTANT channel, with no main window tag.
 */
using Rennetor.Command;

namespace IxteTia.Bridge
{
    public class ResumeLicenseConnReestCommand : BridgeCommand
    {
        public ResumeLicenseConnReestCommand(string sessionToken)
            : base(Rennetor.Command.BridgeCommand.CommandType.ResumeLicenseConnReestCommand)
        {
            AddParameter("Session", sessionToken);
        }

        public override Channel GetLogicalCommunicationChannel()
        {
            return Channel.CLIENT_IMPORTANT;
        }
    }
}
