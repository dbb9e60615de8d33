/*
 * A command contract that holds the choices for a plot group. Loop levels and their indices are
 * jagged double arrays. Solution numbers and outer solution numbers come as int arrays with
 * parallel index arrays. There are also interpolation strings and input texts. Parameters and
 * result-type data each come with a selected index, and IsSelected is read-only.
 */
using Rennetor.LiveLink.Excel.Core;
using Rennetor.LiveLink.Excel.Core.Interfaces;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    #region plotgroup Views

    public interface IPlotGroupSelector : ICommand
    {
        double[][] LoopLevel { get; set; }
        double[][] LoopLevelIndices { get; set; }
        string LoopLevelInputs { get; set; }
        int[] SolNumIndices { get; set; }
        int[] SolNum { get; set; }
        string InnerInput { get; set; }
        int[] OuterSolNumIndices { get; set; }
        int[] OuterSolNum { get; set; }
        string OuterInput { get; set; }
        string[] Interp { get; set; }
        string T { get; set; }

        bool IsSelected { get; }

        string[] Parameters { get; set; }
        int ParametersSelected { get; set; }

        IResultTypeData ResultTypeData { get; set; }
        int TypeDataSelected { get; set; }

        string[] Sol { get; set; }
        string PlotTypeLabel { get; }
        int[] LoopLevelsSelected { get; set; }

    }
    #endregion
}
