/*
 * Holds one model category's row in the configuration editor, with whether its elements are
 * synchronized and whether selections are created for it. Each change is reported to the bound
 * view.
 */
using RENNETOR.LiveLink.Revit.Interfaces;

namespace RENNETOR.LiveLink.Revit.WPF.ViewModels
{
    public class CategoryInfo : ViewModelBase, ICategoryInfo
    {
        private bool enabled;
        private bool createSelections;

        public string Name { get; set; }

        public int CategoryId { get; set; }

        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; OnPropertyChanged(nameof(Enabled)); }
        }

        /// <summary>
        /// Counts only while Enabled is also set, because GetSettings drops it for disabled
        /// categories.
        /// </summary>
        public bool CreateSelections
        {
            get { return createSelections; }
            set { createSelections = value; OnPropertyChanged(nameof(CreateSelections)); }
        }
    }
}
