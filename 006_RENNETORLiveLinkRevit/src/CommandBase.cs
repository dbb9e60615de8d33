namespace RENNETOR.LiveLink.Revit
{
    using System;
    using Autodesk.Revit.UI;
    using RENNETOR.LiveLink.Utils;
    using RENNETOR.LiveLink.Revit.Interfaces;
    using RENNETOR.LiveLink.Revit.UI;


    #region CommandBase
    /// <summary>
    /// command base with template method for execution
    /// </summary>
    public class CommandBase : IExternalCommand, IDisposable
    {
        /// <summary>
        /// Execute sets these fields before calling CommandOnExecute, so they are only filled
        /// during or after a command run.
        /// </summary>
        public UIApplication application;

        public Autodesk.Revit.DB.Document document;

        internal Autodesk.Revit.UI.UIDocument uidocument;
        
        #region CTOR/DTOR

        /// <summary>
        /// default CommandBase
        /// </summary>
        public CommandBase()
            : base()
        {
            
        }
       
        /// <summary>
        /// dtor
        /// </summary>
        public void Dispose()
        {
            if (this.document != null)
            {
                this.document.Dispose();
                this.document = null; // Null out the pointer so it doesn't get Dispose'd again.
            }
        }

        #endregion
        

        #region Helper Methods
        
        /// <summary>
        /// delegation method to be overridden in derived class
        /// </summary>
        public virtual CommandResult CommandOnExecute()
        {
            // A command that does not override this method reports failure.
            return CommandResult.Failed;
        }

        /// <summary>
        /// translates command results for use in addin
        /// </summary>
        public Autodesk.Revit.UI.Result Translate(CommandResult commandResult)
        {
            // Any value not listed here maps to Failed.
            switch(commandResult)
            {
                case CommandResult.Succeeded:
                    {
                        return Result.Succeeded;
                    }
                case CommandResult.Cancelled:
                    {
                        return Result.Cancelled;
                    }
                case CommandResult.Failed:
                    {
                        return Result.Failed;
                    }
            }
            return Result.Failed;
        }

        
        #endregion

        #region IExternalCommand
        
        /// <summary>
        /// interface method to be implemented for command
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
        {
            // Requires an open document, because ActiveUIDocument is null when none is open.
            this.document = commandData.Application.ActiveUIDocument.Document;
            this.uidocument = commandData.Application.ActiveUIDocument;
            this.application = commandData.Application;
            
            // The fields above must be assigned before this call, because overrides read them.
            CommandResult commandResult = CommandOnExecute();
            return Translate(commandResult);
        }

        #endregion
    }
    #endregion
}
