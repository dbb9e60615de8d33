/*
 * Requests the value of the named preference.
 */
using Rennetor.Command;

namespace IxteTia.Bridge
{
	public class GetPreferenceCommand : BridgeCommand
	{
		public GetPreferenceCommand(string name) : base(CommandType.GETPREFERENCE)
		{
			AddParameter("Name", name);
		}
	}
}
