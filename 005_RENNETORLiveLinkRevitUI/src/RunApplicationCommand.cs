using Rennetor.LiveLink.ApplicationsLaunching;

namespace RENNETOR.LiveLink.Revit.UI
{
    /// <summary>Lets the user pick an application file and runs it with the installed RENNETOR.</summary>
    public class RunApplicationCommand
    {
        public CommandResult Execute()
        {
            ApplicationsUtil.RunMphApplication(RENNETOR.LiveLink.Utils.Localization.Current.RennetorPaths.CsRoot);
            return CommandResult.Succeeded;
        }
    }
}
