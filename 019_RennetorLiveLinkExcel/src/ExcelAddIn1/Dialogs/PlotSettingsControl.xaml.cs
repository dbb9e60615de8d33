using System.Windows;
using System.Windows.Controls;
using ExcelAddIn1.ViewModels;

namespace ExcelAddIn1.Dialogs
{
    /// <summary>
    /// The plot group, its data set and, in PlotGroupSettingsPanel, the data to plot.
    /// </summary>
    public partial class PlotSettingsControl : UserControl
    {
        public PlotSettingsControl()
        {
            InitializeComponent();
        }

        private void OnOkClick(object sender, RoutedEventArgs e)
        {
            ((PlotSettingsViewModel)MainGrid.DataContext).OnOk?.Invoke();
        }

        private void OnCancelClick(object sender, RoutedEventArgs e)
        {
            ((PlotSettingsViewModel)MainGrid.DataContext).OnCancel?.Invoke();
        }
    }
}
