namespace RENNETOR.LiveLink.Revit.BidirectionalRequests
{
    using Autodesk.Revit.UI;
    using RENNETOR.LiveLink.Revit.Interfaces;

    /// <summary>
    /// A request of the simulation side that runs on Revit's thread: its result, and the error
    /// and warnings it leaves for the simulation side to read.
    /// </summary>
    public abstract class BidirectionalExternalRequest
    {
        protected readonly IDialogUtils errorDialogUtils;

        protected BidirectionalExternalRequest(RequestedOperation operation, BackgroundBidirectionalHandler bidirectionalBase)
        {
            Operation = operation;
            Logger = bidirectionalBase.Logger;
            errorDialogUtils = bidirectionalBase.DialogUtils;
        }

        public RequestedOperation Operation { get; }

        public object Result { get; protected set; }

        public string LastError { get; set; } = string.Empty;

        public string LastWarnings { get; set; } = string.Empty;

        public ILogger Logger { get; }

        public abstract void Execute(UIApplication uiapp);
    }
}
