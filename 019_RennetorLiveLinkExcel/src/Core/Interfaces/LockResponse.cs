/*
 * The user's choice for a locked file, with fixed integer values.
 */
namespace Rennetor.LiveLink.Excel.Core.Interfaces {
    public enum LockResponse : int {
        OpenReadOnly = 0,
        ResetLock = 1,
        Cancel = 2
    }
}
