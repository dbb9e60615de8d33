/*
 * Sets a named preference, and each overload sends the value under a parameter named for its type:
 * String, Boolean or StringArray.
 */
using Rennetor.Command;

namespace IxteTia.Bridge
{
	public class SetPreferenceCommand : BridgeCommand
	{
		public SetPreferenceCommand(string name, string value) : base(CommandType.SETPREFERENCE)
		{
			AddParameter("Name", name);
			AddParameter("String", value);
		}
		
		public SetPreferenceCommand(string name, bool value) : base(CommandType.SETPREFERENCE)
		{
			AddParameter("Name", name);
			AddParameter("Boolean", value);
		}
		
		public SetPreferenceCommand(string name, string[] value) : base(CommandType.SETPREFERENCE)
		{
			AddParameter("Name", name);
			AddParameter("StringArray", value);
		}
	}
}
