/*
 * Answers the simulation side's calls for the Revit link. Each of the three supported calls wraps
 * its arguments in a request and passes it to Run. Run clears the error fields, runs the request
 * on the background handler, then copies back its error, warnings and result. The other calls only
 * return empty or zero values, and most of them also set the not-supported text as the last error.
 * The constructor registers this instance as Bidirectionalhandler.
 */
namespace RENNETOR.LiveLink.Revit
{
    using System.Collections.Generic;
    using System.IO;
    using LiveLinkForRevitUtils.AssocHandling;
    using RENNETOR.LiveLink.Revit.BidirectionalRequests;

    /// <summary>
    /// The requests of the simulation side to Revit: the model export, parameter information and
    /// setting parameter values each run as a request on Revit's thread. Opening, saving and
    /// closing models and the CAD feature queries are not served by the Revit link.
    /// </summary>
    public class BidirectionalHandler : BidirectionalBaseHandler
    {
        /// <summary>
        /// Stored as the last error by the calls this link does not serve.
        /// </summary>
        private const string NotSupported = "Not_supported_by_LiveLink_for_Revit";

        private readonly BackgroundBidirectionalHandler backgroundHandler;

        public BidirectionalHandler(BackgroundBidirectionalHandler backgroundHandler)
        {
            this.backgroundHandler = backgroundHandler;
            Bidirectionalhandler = this;
        }

        public override List<string> exportModel2(string assocFileName)
        {
            ResetTempFileGeneration();
            return (List<string>)Run(new ExportModelRequest(assocFileName, backgroundHandler));
        }

        public override List<string> getParameterInfo(string[] inNames, ref string warning)
        {
            // The incoming warning goes to the request. After Run, the request's Warning is copied
            // back to the caller's ref parameter, so a warning set while the request ran reaches
            // the caller.
            var request = new GetParameterInfoRequest(inNames, ref warning, backgroundHandler);
            var info = (List<string>)Run(request);
            warning = request.Warning;
            return info;
        }

        public override int setEquations(int nEquations, string[] names, string[] values)
        {
            // A result that is not an int, including null, gives 0.
            return Run(new SetEquationsRequest(nEquations, names, values, backgroundHandler)) as int? ?? 0;
        }

        public override List<string> exportModel3(string cadIdsFile, int needAllBodies)
        {
            _lastError = NotSupported;
            return new List<string>();
        }

        public override string queryFeatureType(string featStr)
        {
            // Returns an empty type and, unlike the other unsupported calls, leaves the last error
            // unchanged.
            return string.Empty;
        }

        public override string getActiveDocument(int oneWindow)
        {
            _lastError = NotSupported;
            return string.Empty;
        }

        public override int selectDocument(int arrayLength, string[] document)
        {
            _lastError = NotSupported;
            return 0;
        }

        public override int openModel(string model)
        {
            _lastError = NotSupported;
            return 0;
        }

        public override int saveModel(string filename)
        {
            _lastError = NotSupported;
            return 0;
        }

        public override int close()
        {
            _lastError = NotSupported;
            return 0;
        }

        public override void quit()
        {
        }

        public override void setObjectTypeFilter(int objectTypeFilterFlag)
        {
        }

        public override void setAssocFlags(int assocFlags)
        {
        }

        /// <summary>Revit's internal length unit.</summary>
        public override string getGeomUnit(int type)
        {
            return "ft";
        }

        /// <summary>Logs the exported files and the association XML.</summary>
        public static void WriteAssocDebugData(List<string> exportedFiles)
        {
            // Nothing is written when there is no logger.
            var logger = AssocHandler.Logger;
            if (logger == null)
            {
                return;
            }

            foreach (var file in exportedFiles)
            {
                // Files absent on disk are marked as missing rather than skipped.
                logger.Log("Exported " + file + (File.Exists(file) ? string.Empty : " (missing)"));
            }

            if (AssocHandler.XMLAssocInformation != null)
            {
                logger.Log(AssocHandler.XMLAssocInformation.ToString());
            }
        }

        private object Run(BidirectionalExternalRequest request)
        {
            // The error fields are cleared first so a result does not carry the previous call's
            // messages. The details field is only cleared here and never filled.
            _lastError = string.Empty;
            _lastErrorDetails = string.Empty;
            _lastWarnings = string.Empty;
            backgroundHandler.Run(request);
            // Null messages from the request become empty strings.
            _lastError = request.LastError ?? string.Empty;
            _lastWarnings = request.LastWarnings ?? string.Empty;
            return request.Result;
        }
    }
}
