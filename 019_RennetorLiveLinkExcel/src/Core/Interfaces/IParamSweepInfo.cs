/*
 * Exposes parameter strings, solution entries and a dataset, alongside GetSweepInfo, which takes a
 * dataset name.
 */
namespace Rennetor.LiveLink.Excel.Core.Interfaces {
    public interface IParamSweepInfo {       
        string[] ParamStrings { get; set; }
        string[] Sol { get; set; }
        string Dataset { get; set; }
        void GetSweepInfo(string dataset);
    }
}
