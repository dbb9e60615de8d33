/*
 * Carries sweep parameter values and their names as separate arrays.
 */
namespace Rennetor.LiveLink.Excel.Core.Interfaces {
    public interface IParametricSweep {
        double[] ParamVals { get; set; }
        string[] ParamNames { get; set; }
    }
}
