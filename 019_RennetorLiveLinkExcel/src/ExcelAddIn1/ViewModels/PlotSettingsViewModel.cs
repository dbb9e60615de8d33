using System;
using Rennetor.LiveLink.Excel.Ribbon;

namespace ExcelAddIn1.ViewModels
{
    /// <summary>
    /// What the plot settings window shows of a plot group, and its answers.
    /// </summary>
    public class PlotSettingsViewModel
    {
        public PlotSettingsViewModel(PlotGroupSelector selector)
        {
            PlotGroup = selector.PlotGroupTextBox;
            DataSet = selector.DataSetTextBox;
            PlotGroupLabel = selector.PlotGroupLabel;
            DataSetLabel = selector.DataSetLabel;
            PlotButton = selector.PlotButton;
            CloseButton = selector.CloseButton;
        }

        public string PlotGroup { get; private set; }
        public string DataSet { get; private set; }
        public string PlotGroupLabel { get; private set; }
        public string DataSetLabel { get; private set; }
        public string PlotButton { get; private set; }
        public string CloseButton { get; private set; }

        public Action OnOk { get; set; }

        public Action OnCancel { get; set; }
    }
}
