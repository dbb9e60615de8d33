/*
 * Declares lock handling for a filename: checking whether it can be saved, taking and releasing a
 * lock, and reading the lock's type, user and time, plus two test-only helpers.
 */
namespace Rennetor.LiveLink.Excel.Core.Interfaces {
    /// <summary>
    /// The values are explicit integers, so they stay fixed if members are reordered.
    /// </summary>
    public enum LockType : int {
        NONE = 0,
        SOFTLOCK = 1,
        HARDLOCK = 2,
        INTERNAL = 3
    }

    public interface IFileLockResolver {

        bool IsSaveable(string filename);
        bool AcquireLock(string filename);
        bool ReleaseLock(string filename);
        LockType GetLockType(string filename);
        string GetLockUser(string filename);
        string GetLockTime(string filename);
        
        #region TestApi
        void AddReadOnlyFile(string filename);
        void DeleteLockedFiles();
        #endregion
    }
}
