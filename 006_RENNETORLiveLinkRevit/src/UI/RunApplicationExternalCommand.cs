namespace RENNETOR.LiveLink.Revit.UI
{
    using System.Linq;
    using Autodesk.Revit.UI;

    using Autodesk.Revit.Attributes;
    using RENNETOR.LiveLink.Revit.Interfaces;

    #region CommandRunApplication

    /// <summary>
    /// class derived from CommandBase, for the execution of the "Run Application" command
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    class RunApplicationExternalCommand : CommandBase, IRunApplicationCommand
    {
        #region Overrides

        /// <summary>
        /// override CommandOnExecute, delegate the execution call 
        /// </summary>
        public override CommandResult CommandOnExecute()
        {
            // Runs under manual transaction mode, so any model change needs its own transaction.
            // The result is translated by CommandBase.Execute.
            RunApplicationCommand command = new RunApplicationCommand();
            CommandResult result = command.Execute();

            return result;
        }

        #endregion
    }
    #endregion
}
