using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace Rennetor.FL
{
    /// <summary>
    /// The lock on a model file that a desktop holds while it has the file open: a lock file next
    /// to it ("&lt;file&gt;.lock") naming its owner (user, machine and process). Another owner's
    /// lock makes the file read-only here.
    /// </summary>
    public static class FileLockManager
    {
        private static readonly List<string> acquired = new List<string>();

        private static string Owner
        {
            get { return Environment.UserName + "@" + Environment.MachineName + ":" + Process.GetCurrentProcess().Id; }
        }

        private static string LockFile(string fileName)
        {
            return fileName + ".lock";
        }

        /// <summary>
        /// Takes the lock unless another owner holds it.
        /// </summary>
        /// <returns>whether this process holds the lock now</returns>
        public static bool AcquireLock(string fileName)
        {
            lock (acquired)
            {
                if (IsReadOnly(fileName))
                    return false;
                File.WriteAllText(LockFile(fileName), Owner);
                if (!acquired.Contains(fileName))
                    acquired.Add(fileName);
                return true;
            }
        }

        /// <summary>
        /// Whether another owner holds the file's lock.
        /// </summary>
        public static bool IsReadOnly(string fileName)
        {
            string lockFile = LockFile(fileName);
            return File.Exists(lockFile) && File.ReadAllText(lockFile) != Owner;
        }

        /// <summary>
        /// Gives back every lock this process took.
        /// </summary>
        public static void CleanUp()
        {
            lock (acquired)
            {
                foreach (string fileName in acquired)
                {
                    if (!IsReadOnly(fileName))
                        File.Delete(LockFile(fileName));
                }
                acquired.Clear();
            }
        }
    }
}
