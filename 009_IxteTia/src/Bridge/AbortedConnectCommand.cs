/*
 * Builds a bridge command of type AbortedConnect whose parameters copy the licenses, blocked
 * licenses and no-test licenses from the given disconnect info.
 */
using Rennetor.NData;
using Rennetor.Command;

namespace IxteTia.Bridge
{
	public class AbortedConnectCommand : BridgeCommand
	{
		public AbortedConnectCommand(NDisconnectInfo disconnectInfo)
            : base(CommandType.AbortedConnect)
		{
            AddParameter("Licenses", disconnectInfo.Licenses);
            AddParameter("BlockedLicenses", disconnectInfo.BlockedLicenses);
            AddParameter("NoTestLicenses", disconnectInfo.NoTestLicenses);
        }
	}
}
