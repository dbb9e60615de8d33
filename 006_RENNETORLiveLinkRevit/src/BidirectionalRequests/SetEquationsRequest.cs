/*
 * Applies named parameter values sent from RENNETOR to the active Revit document. Names and values
 * arrive as parallel arrays and are paired into a dictionary. Five location names are filtered
 * out; the remaining names are handed to ParameterInfoHandler, applied, and then the handoff is
 * reset. Names the handler reports as not found become a localized warning, and handler errors
 * become LastError. The returned Result is always 1, so the outcome lives in LastError and
 * LastWarnings.
 */
namespace RENNETOR.LiveLink.Revit.BidirectionalRequests
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Autodesk.Revit.UI;
    using RENNETOR.LiveLink.Revit.GeometryHandling;

    /// <summary>
    /// Set equations request.
    /// </summary>
    /// <seealso cref="RENNETOR.LiveLink.Revit.BidirectionalRequests.BidirectionalExternalRequest" />
    public class SetEquationsRequest : BidirectionalExternalRequest
    {
        /// <summary>
        /// The n equations
        /// </summary>
        private readonly int _NEquations;

        /// <summary>
        /// The names
        /// </summary>
        private readonly string[] _Names;

        /// <summary>
        /// The values
        /// </summary>
        private readonly string[] _Values;

        /// <summary>
        /// Initializes a new instance of the <see cref="SetEquationsRequest"/> class.
        /// </summary>
        /// <param name="nEquations">The n equations.</param>
        /// <param name="names">The names.</param>
        /// <param name="values">The values.</param>
        /// <param name="bidirectionalBase">The bidirectional base.</param>
        public SetEquationsRequest(int nEquations, string[] names, string[] values, BackgroundBidirectionalHandler bidirectionalBase)
            : base(RequestedOperation.SetEquations, bidirectionalBase)
        {
            this._Values = values;
            this._Names = names;
            this._NEquations = nEquations;
        }

        /// <summary>
        /// Sets the equations.
        /// </summary>
        /// <param name="uiApplication">The ui application.</param>
        /// <returns>The set equations</returns>
        public int SetEquations(UIApplication uiApplication)
        {
            // names is reassigned twice below, first to the names left after removing the location
            // parameters and then to the names not found. It always holds what is left to report.
            var names = this._Names;
            var values = this._Values;
            Dictionary<string, string> locationParametersInfo = new Dictionary<string, string>();
            // Entries are paired by index, so values needs at least as many entries as names. A
            // repeated name makes Dictionary.Add throw, and this happens outside any try.
            for (int i = 0; i < names.Count(); i++)
            {
                locationParametersInfo.Add(names[i], values[i]);
            }

            // Names on this list are removed from both the array and the dictionary. They are
            // neither set nor reported as not found, e.g. {Latitude, Width} leaves only Width.
            string[] knownParameterNames =
                {
                    "Latitude",
                    "Longitude",
                    "TimeZone",
                    "AngleToNorth( from negative Y-axis)",
                    "Elevation",
                };

            foreach (var parameterName in knownParameterNames)
            {
                if (locationParametersInfo.ContainsKey(parameterName))
                {
                    names = names.Where(n => n != parameterName).ToArray();
                    locationParametersInfo.Remove(parameterName);
                }
            }

            // When only location names were given, the handler is never called and no warning is
            // produced.
            if (names.Any())
            {
                // The values reach SetParameters through static handler state. The finally block
                // resets that state even when SetParameters fails, so it does not leak into the
                // next request.
                ParameterInfoHandler.SetParametersToUpdate(locationParametersInfo);
                try
                {
                    SetParameterInfoResult result = new SetParameterInfoResult();
                    try
                    {
                        result = ParameterInfoHandler.SetParameters(uiApplication.ActiveUIDocument.Document);

                        // On errors LastError tells which values could not be set.
                        if (result.HasErrors)
                        {
                            this.LastError = result.ErrorDescription;
                        }
                        else
                        {
                            this.LastError = string.Empty;
                        }

                        // If SetParameters throws, names keeps the filtered input, so every name
                        // sent is then reported as not found.
                        names = result.NamesNotFound.ToArray();
                    }
                    catch (Exception e)
                    {
                        Logger.LogException(e);
                    }
                }
                finally
                {
                    ParameterInfoHandler.ResetParametersToUpdate();
                }
            }

            if (names.Any())
            {
                // Joins the names with a comma and a space, e.g. {A, B, C} gives "A, B, C". The
                // names.Any() check keeps Aggregate away from an empty sequence.
                var parametersNotFoundInRevit = names.Aggregate((first, second) => string.Format("{0}, {1}", first, second));
                // The localized text is adapted by replacing "SolidWorks" with "Revit" and "#"
                // with the joined names.
                var localizedError = errorDialogUtils.Localization.LocalizeError("The_following_parameters_were_not_found_in_SolidWorks_X").Replace("SolidWorks", "Revit").Replace("#", parametersNotFoundInRevit);
                this.LastWarnings = localizedError;
            }

            if (!string.IsNullOrEmpty(this.LastWarnings))
            {
                // Two NUL characters are appended only to a non-empty warning.
                this.LastWarnings = this.LastWarnings + '\0' + '\0';
            }

            return 1;
        }

        /// <summary>
        /// Executes the specified uiapp.
        /// </summary>
        /// <param name="uiapp">The uiapp.</param>
        public override void Execute(UIApplication uiapp)
        {
            this.Result = this.SetEquations(uiapp);
        }
    }
}
