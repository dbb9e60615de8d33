using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace ExcelAddIn1.ViewModels
{
    /// <summary>
    /// One level of a solution's data (a parameter, the times, a loop level) and the entries chosen of it.
    /// </summary>
    public class DataSelectionViewModel
    {
        public DataSelectionViewModel(string label, Tuple<string, string>[] items, int[] selectedIndices)
        {
            Label = label;
            Items = new ObservableCollection<DisplayItem>(items.Select((item, index) =>
                new DisplayItem { Label = item.Item1, Value = item.Item2, IsSelected = selectedIndices.Contains(index) }));
        }

        public string Label { get; private set; }

        public ObservableCollection<DisplayItem> Items { get; private set; }

        /// <summary>
        /// Set once the view shows the selection.
        /// </summary>
        public bool IsViewLoaded { get; set; }

        public int[] SelectedIndices
        {
            get { return Items.Select((item, index) => item.IsSelected ? index : -1).Where(index => index >= 0).ToArray(); }
        }

        public string[] SelectedValues
        {
            get { return Items.Where(item => item.IsSelected).Select(item => item.Value).ToArray(); }
        }
    }
}
