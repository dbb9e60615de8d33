using System.ComponentModel;

namespace IxteTia.Controls
{
    /// <summary>
    /// The value behind a slider, bound by the slider; a change is announced to the binding.
    /// </summary>
    public class SliderModel : INotifyPropertyChanged
    {
        private double value;

        public SliderModel(double value)
        {
            this.value = value;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public double Value
        {
            get { return value; }
            set
            {
                if (this.value != value)
                {
                    this.value = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("Value"));
                    }
                }
            }
        }
    }
}
