/*
 * Gives each definition kind a fixed integer from zero to five; Undefined is four, not the last.
 */
namespace Rennetor.LiveLink.Excel.Core.Interfaces
{
    public enum DefinitionTypes
    {
        Variables = 0,
        Functions = 1,
        AnyVariablesOrFunctions = 2,
        Parameters = 3,
        Undefined = 4,
        ResultsParameters = 5,
    }
  
}
