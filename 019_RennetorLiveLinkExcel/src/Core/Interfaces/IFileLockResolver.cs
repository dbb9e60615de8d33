/*
 * Declares a paired lock and unlock of the current assembly's file.
 */
namespace Rennetor.LiveLink.Excel.Core.Interfaces
{
    /// <summary>
    /// IFileLockResolver interface
    /// </summary>
    public interface IFileLockResolver
    {
        void LockCurrentAssemblyFile();
        void UnlockCurrentAssemblyFile();
    }
}
