/*
 * View for a progress dialog: title, icon, label text and an integer progress bar value, each
 * settable.
 */
using System.Drawing;

namespace Rennetor.LiveLink.Excel.Core.Interfaces
{
    public interface IProgressDialogView
    {
        string Title { get; set; }
        Icon FormIcon { get; set; }
        string LabelText { get; set; }
        int ProgressBarValue { get; set; }
    }
}
