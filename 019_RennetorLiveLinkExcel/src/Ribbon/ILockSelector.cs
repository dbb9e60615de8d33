using Rennetor.LiveLink.Excel.Core.Interfaces;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    /// <summary>
    /// Executable command interface for showing a dialog box where the user is
    /// asked to select if the file should be opened as read only or if the lock
    /// should be reset.
    /// </summary>
    public interface ILockSelector: ICommand
    {
        /// <summary>
        /// The user's choice once the command has run.
        /// </summary>
        LockResponse LockDialogResult { get; set; }
    }
}
