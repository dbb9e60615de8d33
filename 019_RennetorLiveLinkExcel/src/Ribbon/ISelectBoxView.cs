/*
 * A view contract for a plain list picker. It exposes the WinForms selection mode next to
 * read-only getters for a single chosen index and for an array of chosen indices.
 */
using System.Windows.Forms;
using System.Drawing;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    public interface ISelectBoxView
    {
        Icon FormIcon { get; set; }

        string Title { get; set; }

        string OkButton { get; set; }

        string CancelButtonText { get; set; }

        string[] NamesList { get; set; }

        SelectionMode NamesListSelectionMode { get; set; }

        int NamesListSelectedSingle { get; }

        int[] NamesListSelectedMulti { get; }
    }
}
