using Rennetor.LiveLink.Excel.Core.Interfaces;

namespace Rennetor.LiveLink.Excel.Core
{
    /// <summary>
    /// The names and units of a job sequence sweep's outer parameters.
    /// </summary>
    public class JobSequenceParametricSweep : IJobSequenceParametricSweep
    {
        public string[] PUnitsOuter { get; set; }

        public string[] PNamesOuter { get; set; }
    }
}
