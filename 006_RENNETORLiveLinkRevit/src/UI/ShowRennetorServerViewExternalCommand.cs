/*
 * Revit external command that runs ShowRennetorServerViewCommand with itself as the argument.
 * ShowRennetorServerView forwards to the shared ApplicationsHandling using the UIApplication that
 * CommandBase.Execute stored.
 */
namespace RENNETOR.LiveLink.Revit.UI
{
    using Autodesk.Revit.Attributes;
    using Autodesk.Revit.UI;

    using RENNETOR.LiveLink.Revit.Interfaces;

    
    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    class ShowRennetorServerViewExternalCommand : 
        CommandBase, IShowRennetorServerViewExternalCommand
    {
        /// <summary>
        /// Static and shared by all command instances. While it is null, ShowRennetorServerView
        /// does nothing.
        /// </summary>
        internal static ApplicationsHandling ApplicationsHandling { get; set; }

        
        public override CommandResult CommandOnExecute()
        {
            ShowRennetorServerViewCommand command = new ShowRennetorServerViewCommand(this);
            return command.Execute();
        }

        public void ShowRennetorServerView()
        {
            if (ApplicationsHandling != null)
            {
                // this.application stays null until CommandBase.Execute has run, so this call
                // needs a command that is executing.
                ApplicationsHandling.ShowRennetorServerView(this.application);
            }
        }
    }
}
