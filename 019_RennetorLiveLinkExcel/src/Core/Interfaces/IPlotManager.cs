namespace Rennetor.LiveLink.Excel.Core.Interfaces {
    /// <summary>
    /// Implemented by classes that make changes (in Excel) to the image associated with the
    /// plot group that the class is linked with.
    /// </summary>
    public interface IPlotManager {
        /// <summary>
        /// Removes the plot images from Excel and shows the first plot again.
        /// </summary>
        void RemoveExcelPlots();
        void ShowFirstPlot();
        string PlotGroupTag { get; }
    }
}
