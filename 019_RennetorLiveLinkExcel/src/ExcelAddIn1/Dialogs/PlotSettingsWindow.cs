/*
 * Shows the plot settings in a window that sizes itself to its content. A PlotSettingsControl is
 * bound to the settings view model, and one DataSelectionControl is added for each data-selection
 * view model. The view model's OK and Cancel callbacks set DialogResult and close the window.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using Rennetor.LiveLink.Excel.Ribbon.Properties;
using ExcelAddIn1.ViewModels;

namespace ExcelAddIn1.Dialogs
{
    public class PlotSettingsWindow : HelpBaseWindow
    {
        private readonly PlotSettingsViewModel _PlotSettingsViewModel;

        public PlotSettingsWindow(PlotSettingsViewModel plotSettingsViewModel, List<DataSelectionViewModel> plotDataSelectionViewModels)
            : base("llexcelribbon_plotsetttings")
        {
            Icon = Imaging.CreateBitmapSourceFromHIcon(
                 Rennetor.LiveLink.Excel.Ribbon.Properties.Resources.rennetor_medium.GetHicon(),
                 Int32Rect.Empty,
                 BitmapSizeOptions.FromEmptyOptions());

            _PlotSettingsViewModel = plotSettingsViewModel;

            SizeToContent = SizeToContent.WidthAndHeight;

            var grid = new System.Windows.Controls.Grid();
            Content = grid;

            var plotSettingsControl = new PlotSettingsControl();
            grid.Children.Add(plotSettingsControl);
            plotSettingsControl.MainGrid.DataContext = plotSettingsViewModel;

            AttachDialogResultButtons();
            foreach(DataSelectionViewModel dataSelectionViewModel in plotDataSelectionViewModels)
            {
                var dataSelectionControl = new DataSelectionControl(dataSelectionViewModel);
                // Inserting at index 0 puts each new control ahead of the earlier ones, so the
                // panel shows the list reversed: view models A, B, C appear as C, B, A, above any
                // children the panel already had.
                plotSettingsControl.PlotGroupSettingsPanel.Children.Insert(0, dataSelectionControl);
            }
            // The flags are set only after every control has been added to the panel.
            plotDataSelectionViewModels.ForEach(vm => vm.IsViewLoaded = true);

            UpdateLayout();
        }

        private void AttachDialogResultButtons()
        {
            _PlotSettingsViewModel.OnOk = () =>
            {
                // True tells the ShowDialog caller the settings were accepted, and Cancel passes
                // false.
                DialogResult = true;
                Close();
            };
            _PlotSettingsViewModel.OnCancel = () =>
            {
                DialogResult = false;
                Close();
            };
        }
    }
}
