/*
 * Holds one level row of the configuration editor with its room rows. Only Selected reports
 * changes, and a room's check counts only while its level is Selected.
 */
using System.Collections.ObjectModel;

namespace RENNETOR.LiveLink.Revit.WPF.ViewModels
{
    public class LevelInfo : ViewModelBase
    {
        private bool selected;

        public int LevelId { get; set; }

        public string UniqueId { get; set; }

        public string Name { get; set; }

        public ObservableCollection<RoomInfo> Rooms { get; set; } = new ObservableCollection<RoomInfo>();

        public bool Selected
        {
            get { return selected; }
            set { selected = value; OnPropertyChanged(nameof(Selected)); }
        }
    }
}
