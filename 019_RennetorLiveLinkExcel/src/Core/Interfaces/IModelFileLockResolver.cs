/*
 * Resolves the lock on a model file and reports whether it is locked, read-only or cancelled.
 */
namespace Rennetor.LiveLink.Excel.Core.Interfaces {
    public interface IModelFileLockResolver {
        bool FileLocked { get; }
        bool LockCancelled { get; }
        bool ReadOnly { get; }
        void ResolveLock(string filename);
    }
}
