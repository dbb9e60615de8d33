using Rennetor.LiveLink.Excel.Core.Core;
using Rennetor.LiveLink.Excel.Core.Util;

namespace Rennetor.LiveLink.Excel.Core.Interfaces
{
    /// <summary>
    /// Helper class used to extract the parameter table for a model.
    /// </summary>
    public interface IParameterTable
    {
        /// <summary>
        /// True when the table describes result parameters rather than model parameters.
        /// </summary>
        bool IsResultsParameters { get; set; }

        ParameterHeaderAndComment GetHeaderAndComment(ILocalisationResolver _Localisation,
            bool splitValue, bool isExtern = false);

        /// <summary>
        /// Returns a two-dimensional table of parameters; onlyExtern limits it to external ones and
        /// splitUnit puts units in a separate column.
        /// </summary>
        string[,] GetParamTable(IRennetorModelService rennetorModelService, bool onlyExtern = false,
            bool splitUnit = false);
    }
}
