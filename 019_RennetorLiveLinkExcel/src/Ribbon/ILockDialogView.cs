/*
 * View for the lock dialog: it shows the lock user, time and LockType with texts, an icon and an
 * image, and holds the user's choice in LockDialogResult as a LockResponse.
 */
using System.Drawing;
using Rennetor.LiveLink.Excel.Core.Interfaces;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    /// <summary>
    /// View interface for the dialog box regarding file locks.
    /// </summary>
    public interface ILockDialogView
    {
        string User { get; set; }
        string Time { get; set; }
        Icon FormIcon { get; set; }
        Image PictureBoxImage { get; set; }
        LockType LockType { get; set; }
        string Title { get; set; }
        string MessageLabel { get; set; }
        string OpenReadOnlyButton { get; set; }
        string ResetOpenButton { get; set; }
        string CancelButtonText { get; set; }
        LockResponse LockDialogResult { get; set; }
    }
}
