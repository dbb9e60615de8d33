/*
 * Reads and writes the parameters the simulation side exchanges, keeping two pieces of static
 * state between calls: the names and values to set, and the last document handled.
 * SetParametersToUpdate must come before SetParameters. GetLocation or SetParameters must come
 * before GetParameterInfo, which otherwise returns null. The parameter list depends on the static
 * Bidirectionalhandler's synchronization options, so that handler must already be set.
 */
namespace RENNETOR.LiveLink.Revit.GeometryHandling
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using Autodesk.Revit.DB;
    using RENNETOR.LiveLink.Revit.UI;

    /// <summary>
    /// The parameters the simulation side reads and sets: the project's location, then the
    /// project information parameters of the groups the synchronization options include. Each
    /// entry is three strings: name, unit and value.
    /// </summary>
    public static class ParameterInfoHandler
    {
        private static Dictionary<string, string> parametersToUpdate = new Dictionary<string, string>();
        private static Document document;

        public static void SetParametersToUpdate(Dictionary<string, string> parameters)
        {
            // The dictionary is copied, so the caller's later changes to it do not alter what
            // SetParameters applies.
            parametersToUpdate = new Dictionary<string, string>(parameters);
        }

        public static void ResetParametersToUpdate()
        {
            parametersToUpdate.Clear();
        }

        /// <summary>Latitude, longitude and the angle to north in degrees, the time zone in hours, the elevation in feet.</summary>
        public static List<string> GetLocation(Document document)
        {
            ParameterInfoHandler.document = document;
            var site = document.SiteLocation;
            var position = document.ActiveProjectLocation.GetProjectPosition(XYZ.Zero);
            // Invariant culture keeps the decimal point as ".", so 0.5 is sent as "0.5" on every
            // locale.
            Func<double, string> text = v => v.ToString(CultureInfo.InvariantCulture);
            // The site angles are in radians and are converted: π/2 gives 90. The time zone and
            // elevation are passed unconverted.
            Func<double, double> degrees = r => r * 180 / Math.PI;
            return new List<string>
            {
                "Latitude", "deg", text(degrees(site.Latitude)),
                "Longitude", "deg", text(degrees(site.Longitude)),
                "TimeZone", "h", text(site.TimeZone),
                "AngleToNorth( from negative Y-axis)", "deg", text(degrees(position.Angle)),
                "Elevation", "ft", text(site.Elevation),
            };
        }

        /// <summary>The parameters of the document GetLocation was last given; null before that.</summary>
        public static List<string> GetParameterInfo()
        {
            if (document == null)
            {
                return null;
            }

            // Each parameter is flattened to name, unit and value, so two parameters give six
            // strings.
            return GetParameters(document).SelectMany(p => new[] { p.TransferName, p.Unit, p.Value }).ToList();
        }

        /// <summary>Sets each parameter to update that the project has, in a transaction; the others are reported not found.</summary>
        public static SetParameterInfoResult SetParameters(Document document)
        {
            ParameterInfoHandler.document = document;
            var result = new SetParameterInfoResult();
            var projectInformation = document.ProjectInformation;
            // All updates share one transaction, which is committed even when some names are
            // missing or some values fail.
            using (var transaction = new Transaction(document, "Set parameters"))
            {
                transaction.Start();
                foreach (var parameterToUpdate in parametersToUpdate)
                {
                    var parameter = projectInformation.LookupParameter(parameterToUpdate.Key);
                    if (parameter == null)
                    {
                        result.NamesNotFound.Add(parameterToUpdate.Key);
                    }
                    else if (!parameter.SetValueString(parameterToUpdate.Value))
                    {
                        result.HasErrors = true;
                        // Failures are appended rather than replaced, for example "Author = x
                        // cannot be set. ", so the description lists every failed value.
                        result.ErrorDescription += string.Format("{0} = {1} cannot be set. ", parameterToUpdate.Key, parameterToUpdate.Value);
                    }
                }

                transaction.Commit();
            }

            return result;
        }

        private static IEnumerable<ParameterDisplay> GetParameters(Document document)
        {
            var groups = BidirectionalBaseHandler.Bidirectionalhandler.SynchronizationOptions.ParameterGroupsToInclude;
            var projectInformation = document.ProjectInformation;
            // The unit is always empty, and a value with no display string becomes "". A parameter
            // is kept only when its group label matches an included group, compared
            // case-insensitively.
            return projectInformation.GetOrderedParameters()
                .Select(p => new ParameterDisplay(p.Definition.ParameterGroup)
                {
                    Name = p.Definition.Name,
                    TransferName = p.Definition.Name,
                    Unit = string.Empty,
                    Value = p.AsValueString() ?? string.Empty,
                    ElementName = projectInformation.Name,
                    ElementUniqueId = projectInformation.UniqueId,
                })
                .Where(p => groups.Contains(p.ParameterGroupLabel, StringComparer.OrdinalIgnoreCase))
                .ToList();
        }
    }
}
