/*
 * Tracks locks on model files through a ".lock" file beside each model that holds the user name
 * and the time on two lines. AcquireLock creates that file and keeps its stream open in a
 * process-wide table, so this process sees the lock as INTERNAL while other readers can still read
 * it. GetLockType tells a lock file another holder keeps open (HARDLOCK) from a leftover one
 * (SOFTLOCK) by trying to open it exclusively. ReleaseLock and DeleteLockedFiles close the held
 * streams and delete their files; a model marked read-only stays unsaveable until it is locked
 * here.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Rennetor.LiveLink.Excel.Core.Interfaces;

namespace Rennetor.LiveLink.Excel.Core
{
    /// <summary>
    /// Locks on model files, kept in a file beside the model (model.mph.lock) that names the user
    /// and the time. A lock this add-in holds is internal; a lock file that its holder keeps open
    /// is a hard lock, one left behind (nobody holds it open) a soft lock that may be reset.
    /// </summary>
    public class FileLockResolver : IFileLockResolver
    {
        /// <summary>
        /// Static, so every instance shares the held locks; keys are full lock-file paths compared
        /// without regard to case.
        /// </summary>
        private static readonly Dictionary<string, FileStream> _Held = new Dictionary<string, FileStream>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Full model paths marked read-only; AcquireLock on a file removes its entry.
        /// </summary>
        private static readonly HashSet<string> _ReadOnly = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        private static string LockFile(string filename)
        {
            // The full path makes relative and absolute names of one model give one key, e.g.
            // "a.mph" in C:\m gives "C:\m\a.mph.lock".
            return Path.GetFullPath(filename) + ".lock";
        }

        public bool IsSaveable(string filename)
        {
            if (_ReadOnly.Contains(Path.GetFullPath(filename)) || (File.Exists(filename) && new FileInfo(filename).IsReadOnly))
            {
                return false;
            }
            var lockType = GetLockType(filename);
            return lockType == LockType.NONE || lockType == LockType.INTERNAL;
        }

        public bool AcquireLock(string filename)
        {
            var lockFile = LockFile(filename);
            lock (_Held)
            {
                // A lock already held counts as acquired again, without rewriting the file.
                if (_Held.ContainsKey(lockFile))
                {
                    return true;
                }
                try
                {
                    // FileMode.Create overwrites a leftover soft-lock file; FileShare.Read lets
                    // LockLine read the user and time while any other open that asks for write
                    // access fails.
                    var stream = new FileStream(lockFile, FileMode.Create, FileAccess.Write, FileShare.Read);
                    var writer = new StreamWriter(stream);
                    writer.WriteLine(Environment.UserName);
                    writer.WriteLine(DateTime.Now);
                    writer.Flush();
                    _Held[lockFile] = stream;
                    _ReadOnly.Remove(Path.GetFullPath(filename));
                    return true;
                }
                catch (IOException)
                {
                    // Opening fails here when another holder keeps the file open, so no lock is
                    // taken.
                    return false;
                }
                catch (UnauthorizedAccessException)
                {
                    return false;
                }
            }
        }

        public bool ReleaseLock(string filename)
        {
            var lockFile = LockFile(filename);
            lock (_Held)
            {
                FileStream stream;
                if (!_Held.TryGetValue(lockFile, out stream))
                {
                    return false;
                }
                // The stream is closed before the delete, since its open handle, shared only for
                // reading, would block it.
                stream.Dispose();
                _Held.Remove(lockFile);
                File.Delete(lockFile);
                return true;
            }
        }

        public LockType GetLockType(string filename)
        {
            var lockFile = LockFile(filename);
            lock (_Held)
            {
                if (_Held.ContainsKey(lockFile))
                {
                    return LockType.INTERNAL;
                }
            }
            // Checked after the held table, so a lock held here never reports NONE.
            if (!File.Exists(lockFile))
            {
                return LockType.NONE;
            }
            try
            {
                // The exclusive open succeeds only when nobody keeps the file open; it is closed
                // again at once.
                using (new FileStream(lockFile, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                {
                    return LockType.SOFTLOCK;
                }
            }
            catch (IOException)
            {
                return LockType.HARDLOCK;
            }
        }

        private string LockLine(string filename, int line)
        {
            try
            {
                using (var reader = new StreamReader(new FileStream(LockFile(filename), FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    string text = null;
                    // Reads line + 1 lines; a missing line leaves text null, which is returned as
                    // empty.
                    for (var i = 0; i <= line; i++)
                    {
                        text = reader.ReadLine();
                    }
                    return text ?? string.Empty;
                }
            }
            catch (IOException)
            {
                return string.Empty;
            }
        }

        public string GetLockUser(string filename)
        {
            return LockLine(filename, 0);
        }

        public string GetLockTime(string filename)
        {
            return LockLine(filename, 1);
        }

        public void AddReadOnlyFile(string filename)
        {
            // Only marks the file; in IsSaveable this wins over the lock state until AcquireLock
            // removes it.
            _ReadOnly.Add(Path.GetFullPath(filename));
        }

        public void DeleteLockedFiles()
        {
            lock (_Held)
            {
                foreach (var held in _Held)
                {
                    held.Value.Dispose();
                    File.Delete(held.Key);
                }
                _Held.Clear();
            }
        }
    }
}
