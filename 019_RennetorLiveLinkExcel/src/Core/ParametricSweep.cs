using Rennetor.LiveLink.Excel.Core.Interfaces;

namespace Rennetor.LiveLink.Excel.Core
{
    /// <summary>
    /// The values and names of a parametric sweep's parameters.
    /// </summary>
    public class ParametricSweep : IParametricSweep
    {
        public double[] ParamVals { get; set; }

        public string[] ParamNames { get; set; }
    }
}
