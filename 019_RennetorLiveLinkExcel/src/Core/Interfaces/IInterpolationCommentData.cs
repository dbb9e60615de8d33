/*
 * Bundles interpolation settings: dataset, expression, selected parameter set index, range text,
 * Sdim and a header flag.
 */
namespace Rennetor.LiveLink.Excel.Core.Interfaces {
    public interface IInterpolationCommentData {
        string DataSet { get; set; }
        string Expression { get; set; }
        int ParameterSetSelected { get; set; }
        string Range { get; set; }
        string Sdim { get; set; }
        bool IncludeHeader { get; set; }
    }
}
