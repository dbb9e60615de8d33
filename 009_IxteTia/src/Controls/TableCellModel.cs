using System.ComponentModel;
using System.Windows.Media;

namespace IxteTia.Controls
{
    /// <summary>
    /// One cell of a table row, as the grid binds it: its colour, tooltip and whether it can be
    /// edited.
    /// </summary>
    public abstract class TableCellModel : INotifyPropertyChanged
    {
        private Brush foreground;
        private string toolTip;

        public event PropertyChangedEventHandler PropertyChanged;

        public Brush Foreground
        {
            get { return foreground; }
            set
            {
                foreground = value;
                FirePropertyChanged("Foreground");
            }
        }

        /// <summary>
        /// The tooltip given for the cell; a cell with one (IsUserToolTip) shows it even when its
        /// text is not cut off.
        /// </summary>
        public string ToolTip
        {
            get { return toolTip; }
            set
            {
                toolTip = value;
                FirePropertyChanged("ToolTip");
            }
        }

        public bool IsUserToolTip
        {
            get { return !string.IsNullOrEmpty(toolTip); }
        }

        public bool IsEditable { get; set; }

        protected void FirePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
