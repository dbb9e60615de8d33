/*
 * Hosts the view picker: the control is built from its markup, then binds to the given
 * SelectViewModel.
 */
using System.Windows.Controls;
using RENNETOR.LiveLink.Revit.WPF.ViewModels;

namespace RENNETOR.LiveLink.Revit.WPF
{
    public partial class SelectView : UserControl
    {
        public SelectView(SelectViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }
    }
}
