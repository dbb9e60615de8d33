namespace RENNETOR.LiveLink.Revit.BidirectionalRequests
{
    using System;
    using System.Threading;
    using Autodesk.Revit.UI;
    using RENNETOR.LiveLink.Revit.Interfaces;

    /// <summary>
    /// Brings the requests that reach the service on its own threads onto Revit's thread: Run
    /// raises an external event and waits until Revit has executed the request.
    /// </summary>
    public class BackgroundBidirectionalHandler : IExternalEventHandler
    {
        private readonly object runLock = new object();
        private readonly ManualResetEvent executed = new ManualResetEvent(false);
        private readonly ExternalEvent externalEvent;
        private BidirectionalExternalRequest pendingRequest;

        public BackgroundBidirectionalHandler(ILogger logger, IDialogUtils dialogUtils)
        {
            Logger = logger;
            DialogUtils = dialogUtils;
            externalEvent = ExternalEvent.Create(this);
        }

        public ILogger Logger { get; }

        public IDialogUtils DialogUtils { get; }

        /// <summary>Runs the request on Revit's thread, one request at a time.</summary>
        public void Run(BidirectionalExternalRequest request)
        {
            lock (runLock)
            {
                pendingRequest = request;
                executed.Reset();
                externalEvent.Raise();
                executed.WaitOne();
            }
        }

        public void Execute(UIApplication app)
        {
            var request = pendingRequest;
            pendingRequest = null;
            try
            {
                request?.Execute(app);
            }
            catch (Exception e)
            {
                Logger.LogException(e);
                request.LastError = e.Message;
            }
            finally
            {
                executed.Set();
            }
        }

        public string GetName()
        {
            return "RENNETOR LiveLink for Revit requests";
        }
    }
}
