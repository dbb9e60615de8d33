/*
 * A command behind the definitions update dialog. It supplies labels, tooltips, the title and
 * button texts, and the parameter range names with their selected indices. It also carries flags
 * for updating variable and function definitions, each with its own enabled state. RangeLookup
 * maps names to Excel ranges, SelectedRange holds the chosen ones, and HighlightSelectedRange and
 * DeHighlightRanges mark them on the sheet. DialogLocation stores the dialog position, and
 * RangeUtil gives access to range helpers.
 */
using System.Collections.Generic;
using System.Drawing;
using Rennetor.LiveLink.Excel.Core.Interfaces;
using Microsoft.Office.Interop.Excel;
using System.Runtime.CompilerServices;

namespace Rennetor.LiveLink.Excel.Ribbon {
    /// <summary>
    /// Executable command interface for showing a dialog where the défintion
    /// update options are handled.
    /// </summary>

    public interface IDefinitionsUpdateSelector : ICommand {
        string FunctionDefinitionsLabel { get; }
        string VariableDefinitionsLabel { get; }
        Icon FormIcon { get; }
        string Title { get; }
        string ParameterRangesLabel { get; }
        string OkButtonText { get; }
        string CancelButtonText { get; }
        string[] ParamRanges { get; }
        int[] ParamRangesSelected { get; set; }
        string ParamtersTooltip { get; }
        bool IsSelected { get; set; }
        Range[] SelectedRange { get; set; }
        Range[] Ranges { get; }
        void HighlightSelectedRange();
        void DeHighlightRanges();
        bool UpdateVariableDefinitions { get; set; }
        string UpdateVariableDefinitionsText { get; }
        bool UpdateVariableDefinitionsEnabled { get; set; }
        string VariablesTooltip { get; }
        bool UpdateFunctionDefinitions { get; set; }
        string UpdateFunctionDefinitionsText { get; }
        bool UpdateFunctionDefinitionsEnabled { get; set; }
        string FunctionsTooltip { get; }
        Dictionary<string, Range> RangeLookup { get; }
        IExcelRangeUtil RangeUtil { get; }
        Point DialogLocation { get; set; }
    }
}
