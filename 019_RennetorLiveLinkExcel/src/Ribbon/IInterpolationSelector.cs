using Rennetor.LiveLink.Excel.Core.Interfaces;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    /// <summary>
    /// Executable command interface for showing a dialog where the data
    /// hints for an Excel interpolation function are set.
    /// </summary>
    public partial interface IInterpolationSelector : ICommand
    {
        IParamSweepInfo ParameterSweepInfo { get; }
        string CurrentTag { get; set; }
        string Title { get; }
    }
}
