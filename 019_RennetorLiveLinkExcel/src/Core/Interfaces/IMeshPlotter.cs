/*
 * Plots a tagged item of a model service and exposes its plot group tag.
 */
namespace Rennetor.LiveLink.Excel.Core.Interfaces {
    public interface IMeshPlotter {
        string PlotGroupTag { get; }
        void Plot(IRennetorModelService rennetorModelService, string tag);
    }
}
