using Rennetor.LiveLink.Excel.Core;
using Rennetor.LiveLink.Excel.Core.Interfaces;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    /// <summary>
    /// Parameter table that can also update a chosen subset of parameters.
    /// </summary>
    public interface IDefinitionsUpdateSelector : IParameterTable
    {
        /// <summary>
        /// Checks which parameters need to be updated. The indices are used to retrieve the required info from the names list.
        /// </summary>
        void RetrieveListedParameter(IRennetorModelService model);

        /// <summary>
        /// indices point into the names list.
        /// </summary>
        void RetrieveListedParameter(int[] indices);
    }

    public interface IParameterTable
    {
        /// <summary>
        /// Take the range as input, returns parameters.
        /// </summary>
        object UpdateGlobalParameters();
    }
}
