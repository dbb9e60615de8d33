using System.Windows;
using RENNETOR.LiveLink.Revit.Interfaces;

namespace RENNETOR.LiveLink.Revit.WPF.ViewModels
{
    /// <summary>The configurations list, and the progress of the model data load it shows.</summary>
    public class ConfigurationsViewModel : ConfigurationsViewModelBase, IProgressPresenter
    {
        private Visibility progressVisibility = Visibility.Hidden;

        public Visibility ProgressVisibility
        {
            get { return progressVisibility; }
            set { progressVisibility = value; OnPropertyChanged(nameof(ProgressVisibility)); }
        }
    }
}
