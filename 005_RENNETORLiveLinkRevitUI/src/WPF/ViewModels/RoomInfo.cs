/*
 * Holds one room row of a level in the configuration editor; Selected and Enabled report their
 * changes to the view.
 */
using RENNETOR.LiveLink.Revit.Interfaces;

namespace RENNETOR.LiveLink.Revit.WPF.ViewModels
{
    public class RoomInfo : ViewModelBase, IRoomInfo
    {
        private bool selected;
        /// <summary>
        /// Starts true, so a room row is enabled unless something turns it off; the editor's
        /// LoadData leaves this value as it is.
        /// </summary>
        private bool enabled = true;

        public int LevelId { get; set; }

        public string LevelName { get; set; }

        public string Name { get; set; }

        public string UniqueId { get; set; }

        public int RoomNumber { get; set; }

        public bool Selected
        {
            get { return selected; }
            set { selected = value; OnPropertyChanged(nameof(Selected)); }
        }

        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; OnPropertyChanged(nameof(Enabled)); }
        }
    }
}
