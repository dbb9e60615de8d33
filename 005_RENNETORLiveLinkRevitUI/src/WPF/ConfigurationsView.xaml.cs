/*
 * Builds the XAML content and binds it to the supplied configurations view model.
 */
using System.Windows.Controls;
using RENNETOR.LiveLink.Revit.WPF.ViewModels;

namespace RENNETOR.LiveLink.Revit.WPF
{
    public partial class ConfigurationsView : UserControl
    {
        public ConfigurationsView(ConfigurationsViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }
    }
}
