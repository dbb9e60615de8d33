using Rennetor.LiveLink.Excel.Core.Interfaces;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    /// <summary>
    /// Executable command interface for showing a dialog where the data
    /// hints for an Excel interpolation function are set.
    /// </summary>
    public interface IInterpolationSelector: ICommand
    {
        /// <summary>
        /// The dialog results are valid once IsSelected is true.
        /// </summary>
        bool IsSelected { get; }
        IParamSweepInfo ParameterSweepInfo { get; }
        string Expression { get; set; }
        string Range { get; set; }
        /// <summary>
        /// Index of the chosen parameter set of the sweep.
        /// </summary>
        int ParamSetSelected { get; set; }
        string CurrentTag { get; set; }
        string Title { get; }
        string InterpolationText { get; }
        string SelectRangeText { get; }
        bool IncludeHeader { get; }
    }
}
