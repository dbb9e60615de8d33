/*
 * Opens the Revit link's help page, reporting Failed when no page file exists.
 */
using RENNETOR.LiveLink.Revit.WPF;

namespace RENNETOR.LiveLink.Revit.UI
{
    public class ShowHelpViewCommand
    {
        public CommandResult Execute()
        {
            return HelpContents.OpenHelpDesk("livelinkrevit") ? CommandResult.Succeeded : CommandResult.Failed;
        }
    }
}
