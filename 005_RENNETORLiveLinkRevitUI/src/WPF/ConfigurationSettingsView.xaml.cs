/*
 * Binds the XAML view to the supplied view model and lets callers abandon a pending edit in its
 * categories grid.
 */
using System.Windows.Controls;
using RENNETOR.LiveLink.Revit.WPF.ViewModels;

namespace RENNETOR.LiveLink.Revit.WPF
{
    public partial class ConfigurationSettingsView : UserControl
    {
        public ConfigurationSettingsView(ConfigurationSettingsViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }

        /// <summary>Ends the edit the categories grid has open, dropping it.</summary>
        public void CancelEdit()
        {
            // Row unit discards the edits of every cell in that row.
            categoriesGrid.CancelEdit(DataGridEditingUnit.Row);
        }
    }
}
