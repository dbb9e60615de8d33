/*
 * Pairs a command contract for choosing interpolation inputs with a view contract that repeats
 * most of the same members. The inputs are a data set, a parameter, an expression, a range and a
 * header option. On the command, the captions are read-only while the choices are read-write. On
 * the view, everything is settable, so a controller can push captions in one direction and copy
 * choices in both. Only the command has DataLabel and IsSelected.
 */
using Rennetor.LiveLink.Excel.Core;
using Rennetor.LiveLink.Excel.Core.Interfaces;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    #region Validate Point
    public partial interface IInterpolationSelector : ICommand
    {
        string DataLabel { get; }
        string CancelButtonText { get; }
        string OkButton { get; }
        string ParameterLabel { get; }
        string ExpressionLabel { get; }
        string CoordinatesLabel { get; }
        string DataSetLabel { get; }
        string[] DataSet { get; set; }
        string SelectRange { get; set; }
        string SelectRangeText { get; set; }
        string InterpolationText { get; set; }
        string Expression { get; set; }
        string Range { get; set; }
        /// <summary>
        /// A position in DataSet, meaningful only while it lies within that array's bounds.
        /// DataSetEnabled can lock the choice without changing it.
        /// </summary>
        int DataSetSelected { get; set; }
        bool DataSetEnabled { get; set; }

        string[] ParamSet { get; set; }
        /// <summary>
        /// The same index-plus-enabled pattern as DataSetSelected, applied to the ParamSet array.
        /// </summary>
        int ParamSetSelected { get; set; }
        bool ParamSetEnabled { get; set; }
        bool IsSelected { get; }

        string CurrentDataSet { get; set; }
        /// <summary>
        /// The IncludeHeader flag and its checkbox caption travel as separate members, as they do
        /// on the view.
        /// </summary>
        bool IncludeHeader { get; set; }
        string IncludeHeaderCheckboxText { get; set; }
    }

    public interface ISelectInterpView
    {
        string Title { get; set; }
        string DataSetLabel { get; set; }
        string ParameterLabel { get; set; }
        string ExpressionLabel { get; set; }
        string CoordinatesLabel { get; set; }
        string OkButton { get; set; }
        string CancelButtonText { get; set; }

        System.Drawing.Icon FormIcon { get; set; }
        string[] DataSet { get; set; }
        int DataSetSelected { get; set; }
        bool DataSetEnabled { get; set; }
        string SelectRange { get; set; }
        string SelectRangeText { get; set; }
        string InterpolationText { get; set; }
        string Expression { get; set; }
        string Range { get; set; }
        string[] ParamSet { get; set; }
        int ParamSetSelected { get; set; }
        bool ParamSetEnabled { get; set; }
        string CurrentDataSet { get; set; }
        bool IncludeHeader { get; set; }
        string IncludeHeaderCheckboxText { get; set; }
    }
    #endregion
}
