namespace RENNETOR.LiveLink.Revit.BidirectionalRequests
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Autodesk.Revit.DB;
    using Autodesk.Revit.UI;

    using RENNETOR.LiveLink.Revit.GeometryHandling;

    /// <summary>
    /// Get parameter information request.
    /// </summary>
    /// <seealso cref="RENNETOR.LiveLink.Revit.BidirectionalRequests.BidirectionalExternalRequest" />
    public class GetParameterInfoRequest : BidirectionalExternalRequest
    {
        /// <summary>
        /// The in names
        /// </summary>
        private readonly string[] _InNames;

        /// <summary>
        /// The warning, handed back to the caller
        /// </summary>
        public string Warning { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="GetParameterInfoRequest"/> class.
        /// </summary>
        /// <param name="inNames">The in names.</param>
        /// <param name="warning">The warning.</param>
        /// <param name="bidirectionalBase">The bidirectional base.</param>
        public GetParameterInfoRequest(string[] inNames, ref string warning, BackgroundBidirectionalHandler bidirectionalBase)
            : base(RequestedOperation.GetParameterInformation, bidirectionalBase)
        {
            // The warning argument is only copied here; changes the caller makes to it later are
            // not seen by this request.
            this.Warning = warning;
            this._InNames = inNames;
        }

        /// <summary>
        /// Gets the parameter information.
        /// </summary>
        /// <param name="uiapp">The uiapp.</param>
        /// <returns>The parameter information.</returns>
        private List<string> GetParameterInfo(UIApplication uiapp)
        {
            // Output starts empty so any failure below returns an empty list rather than null.
            List<string> output = new List<string>();

            try
            {
                UIDocument uidoc = uiapp.ActiveUIDocument;
                if (uidoc == null)
                {
                    // This exact message is matched in the catch below to set the error code, so
                    // the two strings must stay identical.
                    throw new NullReferenceException("No active configuration found.");
                }

                using (Transaction transaction = new Transaction(uidoc.Document))
                {
                    // The configuration is set before the transaction starts, so the location and
                    // parameter reads below see it.
                    BidirectionalBaseHandler.SetActiveConfiguration(uidoc.Document);

                    transaction.Start("Get parameter info.");

                    // Location entries come first and parameter entries are appended after them,
                    // so the list order is location, then parameters.
                    output = ParameterInfoHandler.GetLocation(uidoc.Document);
                    var ss = ParameterInfoHandler.GetParameterInfo();
                    // A null parameter list leaves only the location entries in the result.
                    if (null != ss)
                    {
                        output.AddRange(ss);
                    }

                    // Only the entries of the names given, with a warning when none is found.
                    if (null != this._InNames)
                    {
                        output = Enumerable.Range(0, output.Count / 3).Where(i => this._InNames.Contains(output[3 * i])).SelectMany(i => output.GetRange(3 * i, 3)).ToList();
                        if (output.Count == 0)
                        {
                            this.Warning = "no matching parameters";
                        }
                    }

                    transaction.Commit();
                }
            }
            catch (NullReferenceException nullRefEx)
            {
                Logger.LogException(nullRefEx);
                // Only the missing-document case sets LastError; other null references are logged
                // without an error code.
                if (nullRefEx.Message == "No active configuration found.")
                {
                    this.LastError = "No_active_configuration_found";
                    Logger.LogException(nullRefEx);
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }

            return output;
        }

        /// <summary>
        /// Executes the specified uiapp.
        /// </summary>
        /// <param name="uiapp">The uiapp.</param>
        public override void Execute(UIApplication uiapp)
        {
            this.Result = this.GetParameterInfo(uiapp);
        }
    }
}
