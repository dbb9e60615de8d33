/*
 * Each test calls the BidirectionalHandler through session.Host.Request, then reads the result,
 * the last error and the last warnings from the handler. getParameterInfo returns a flat array of
 * triples: a name, a second field (empty for Occupancy) and a value. setEquations takes a count
 * followed by name and value arrays paired by index.
 */
using System.Linq;
using Autodesk.Revit.DB;
using RENNETOR.LiveLink.Revit;
using Xunit;

namespace Tests.Revit
{
    /// <summary>The simulation side's requests, called on the request service while Revit idles.</summary>
    public class RequestTests : System.IDisposable
    {
        private readonly RevitSession session = new RevitSession();

        public void Dispose() => session.Dispose();

        /// <summary>
        /// The handler is static and shared, so its last error and warnings come from the most
        /// recent request.
        /// </summary>
        private static BidirectionalHandler Service => BidirectionalBaseHandler.Bidirectionalhandler;

        private string[] ParameterInfo()
        {
            string warning = string.Empty;
            // Passing null asks for all parameters. The warning is passed by ref because the
            // handler fills it when no name matches.
            return session.Host.Request(() => Service.getParameterInfo(null, ref warning)).ToArray();
        }

        [Fact]
        public void ParameterInfoListsTheLocationThenTheProjectParametersOfTheIncludedGroups()
        {
            var info = ParameterInfo();
            // Every third entry is a name: the location entries come first, then the project
            // parameters. Seven names make 21 entries.
            Assert.Equal(new[] { "Latitude", "Longitude", "TimeZone", "AngleToNorth( from negative Y-axis)", "Elevation", "Building Height", "Occupancy" },
                Enumerable.Range(0, info.Length / 3).Select(i => info[3 * i]));
            // Index 2 is the value of Latitude, the first triple. Index 20 is 3 × 6 + 2, the value
            // of the seventh triple, Occupancy.
            Assert.Equal("51.5662015617741", info[2]);
            Assert.Equal("12", info[20]);
        }

        [Fact]
        public void ParameterInfoOfNamesListsOnlyThoseAndWarnsWhenNoneIsFound()
        {
            string warning = string.Empty;
            Assert.Equal(new[] { "Occupancy", "", "12" }, session.Host.Request(() => Service.getParameterInfo(new[] { "Occupancy" }, ref warning)));
            Assert.Equal(string.Empty, warning);
            // A list where no name matches gives an empty result and sets the warning.
            Assert.Empty(session.Host.Request(() => Service.getParameterInfo(new[] { "Width" }, ref warning)));
            Assert.Equal("no matching parameters", warning);
        }

        [Fact]
        public void SetEquationsReportsAValueThatCannotBeSet()
        {
            session.Host.Request(() => Service.setEquations(1, new[] { "Occupancy" }, new[] { "many" }));
            // "many" is not accepted for Occupancy, and the error names the parameter and value
            // and ends with a space.
            Assert.Equal("Occupancy = many cannot be set. ", Service.getLastError());
        }

        [Fact]
        public void SetEquationsSkipsTheLocationAndWarnsOfUnknownNames()
        {
            // Latitude is a location entry and is skipped, and Width does not exist, so only
            // Occupancy is set and the call returns 1.
            int result = session.Host.Request(() => Service.setEquations(3, new[] { "Latitude", "Occupancy", "Width" }, new[] { "1", "20", "3" }));
            Assert.Equal(1, result);
            // The warning text ends with two NUL characters, as the assertion requires.
            Assert.Equal("The following parameters were not found in Revit: Width\0\0", Service.getLastWarnings());
            Assert.Equal(20, session.Document.ProjectInformation.LookupParameter("Occupancy").AsInteger());
            // The latitude stays 0.9, the value that parameter info reports in degrees as 51.566…
            // (0.9 × 180 / π).
            Assert.Equal(0.9, session.Document.SiteLocation.Latitude);
        }

        [Fact]
        public void SetEquationsOfTheLocationAloneSetsNothing()
        {
            session.Host.Request(() => Service.setEquations(1, new[] { "Elevation" }, new[] { "3" }));
            Assert.Equal(string.Empty, Service.getLastWarnings());
            // Index 17 is 3 × 5 + 2, the value of the sixth triple, Building Height, which stays
            // at 20.
            Assert.Equal("20", ParameterInfo()[17]);
        }

        [Fact]
        public void ParameterInfoWithoutADocumentIsAnError()
        {
            session.Host.Run("nodocument");
            Assert.Empty(ParameterInfo());
            // Without a document the info is empty, and the error is the untranslated key
            // No_active_configuration_found.
            Assert.Equal("No_active_configuration_found", Service.getLastError());
        }
    }
}
