/*
 * Carries outer sweep parameter names and their units as two string arrays.
 */
namespace Rennetor.LiveLink.Excel.Core.Interfaces {
    public interface IJobSequenceParametricSweep {
        string[] PUnitsOuter { get; set; }
        string[] PNamesOuter { get; set; }
    }
}
