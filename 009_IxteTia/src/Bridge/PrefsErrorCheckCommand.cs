/*
 * Builds a PrefsErrorCheckCommand with no parameters, not tied to any main window.
 */
namespace IxteTia.Bridge
{
    class PrefsErrorCheckCommand : Rennetor.Command.BridgeCommand
    {
        public PrefsErrorCheckCommand() : base(Rennetor.Command.BridgeCommand.CommandType.PrefsErrorCheckCommand) { }
    }
}
