/*
 * Builds a GET_CONTEXT_HELP bridge request for one main window, packing the GUI context, an
 * optional document marker and several flags as named parameters.
 */
using System;
using IxteTia.Help;

namespace IxteTia.Bridge
{
    public class GetContextHelpCommand : MainWindowCommand
    {
        public GetContextHelpCommand(MainWindow mainWindow, GUIContext guiContext, string docMarker, bool forceUpdate, bool refreshOnly, bool focusChanged, string synchWithHelpInThisWindow)
            : base(mainWindow, Rennetor.Command.BridgeCommand.CommandType.GET_CONTEXT_HELP)
        {
            // The enum name is upper-cased with the invariant culture, so the parameter value is
            // the same under any locale.
            AddParameter("GUIContext", guiContext.ToString().ToUpperInvariant());
            // A null or empty marker adds no DocMarker parameter at all.
            if (docMarker != null && docMarker.Length > 0)
                AddParameter("DocMarker", docMarker);

            AddParameter("ForceUpdate", forceUpdate);
            AddParameter("RefreshOnly", refreshOnly);
            // FocusChanged is sent only when true; a false value leaves the parameter out.
            if (focusChanged)
                AddParameter("FocusChanged", true);
            if (synchWithHelpInThisWindow != null)
                AddParameter("SynchWithHelpInThisWindow", synchWithHelpInThisWindow);
        }

        public override bool IgnoreAfterDispose()
        {
            return true;
        }
    }
}
