using System.Drawing;
using System.Windows.Forms;
using Rennetor.LiveLink.Excel.Core.Interfaces;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    /// <summary>
    /// Interface for the derived value(s) dialog, which is given names, tags,
    /// labels and the selection mode and returns the selected derived value(s).
    /// </summary>
    public interface IDerivedValuesView
    {
        /// <summary>
        /// The names and tags lists run in parallel.
        /// </summary>
        string Title { get; set; }
        Icon FormIcon { get; set; }
        string OkButton { get; set; }
        string CancelButtonText { get; set; }
        string DerivedValuesLabel { get; set; }
        string[] NamesList { get; set; }
        string[] TagsList { get; set; }
        SelectionMode NamesListSelectionMode { get; set; }
        /// <summary>
        /// Read NamesListSelectedSingle or NamesListSelectedMulti depending on the selection mode.
        /// </summary>
        int NamesListSelectedSingle { get; }
        int[] NamesListSelectedMulti { get; }
        IDialogProperties DialogProperties { get; set; }
    }
}
