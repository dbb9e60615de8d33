/*
 * View side of the definitions update dialog. It mirrors the selector's labels, tooltips, texts,
 * parameter range list, selected indices and update flags, and every member has a setter. Unlike
 * the selector, it carries no Excel ranges, range lookup or dialog location, only what the form
 * displays and returns.
 */
using System.Drawing;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    /// <summary>
    /// View interface for the dialog box for updating definitions.
    /// </summary>
    public interface IDefinitionsUpdateView
    {
        string FunctionsTooltip { get; set; }
        string VariablesTooltip { get; set; }
        string VariableDefinitionsLabel { get; set; }
        string FunctionDefinitionsLabel { get; set; }
        string ParameterRangesLabel { get; set; }
        string Title { get; set; }
        string OkButtonText { get; set; }
        string CancelButtonText { get; set; }
        string[] ParamRanges { get; set; }
        int[] ParamRangesSelected { get; set; }
        Icon FormIcon { get; set; }
        string ParamtersTooltip { get; set; }
        bool UpdateVariableDefinitions { get; set; }
        string UpdateVariableDefinitionsText { get; set; }
        bool UpdateVariableDefinitionsEnabled { get; set; }
        bool UpdateFunctionDefinitions { get; set; }
        string UpdateFunctionDefinitionsText { get; set; }
        bool UpdateFunctionDefinitionsEnabled { get; set; }
    }
}
