/*
 * Lets the view models report changed properties by name so bound WPF controls refresh; nothing is
 * raised when there is no subscriber.
 */
using System.ComponentModel;

namespace RENNETOR.LiveLink.Revit.WPF.ViewModels
{
    public class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
