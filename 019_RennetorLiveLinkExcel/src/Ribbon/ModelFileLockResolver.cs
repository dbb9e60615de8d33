/*
 * Determines how a model file may be opened from its lock state and records the outcome in the
 * flags LockCancelled, ReadOnly and FileLocked. ResolveLock reads the lock type and asks the user
 * through a lock selector for hard and soft locks. Depending on the answer it may register the
 * file as read-only or try to acquire its lock. The four private setters always change all three
 * flags together; callers read the flags after ResolveLock, and the constructor starts them in the
 * no-lock state.
 */
using System;
using System.Diagnostics;
using Rennetor.LiveLink.Excel.Core.Interfaces;
using Rennetor.LiveLink.Excel.Core.Util;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    public class ModelFileLockResolver : IModelFileLockResolver
    {

        #region Module Variables
        private readonly IFileLockResolver _FileLockResolver;
        private readonly ILocalisationResolver _Localisation;
        /// <summary>
        /// Holds the selector from the most recent prompt; a new one is created for each hard- or
        /// soft-locked file.
        /// </summary>
        private ILockSelector _Selector;
        private readonly IRibbonServiceBuilder _Builder;
        #endregion

        #region Singletons

        public bool LockCancelled { get; private set; }
        public bool ReadOnly { get; private set; }
        public bool FileLocked { get; private set; }

        #endregion

        #region Constructor
        public ModelFileLockResolver(IRibbonServiceBuilder ribbonServiceBuilder, IFileLockResolver fileLockResolver)
        {
            if (ribbonServiceBuilder == null)
            {
                throw new ArgumentNullException("ribbonServiceBuilder");
            }

            if (fileLockResolver == null)
            {
                throw new ArgumentNullException("fileLockResolver");
            }

            this._FileLockResolver = fileLockResolver;

            this._Builder = ribbonServiceBuilder;

            this._Localisation = this._Builder.CreateLocalisationResolver();

            this.SetNoLock();

        }
        #endregion

        #region Methods

        /// <summary>
        /// Each call overwrites LockType and the flags. User and Time are refreshed only for hard
        /// and soft locks, so after an unlocked file they still hold the values from an earlier
        /// file.
        /// </summary>
        public void ResolveLock(string filename)
        {
            this.LockType = this._FileLockResolver.GetLockType(filename);

            var canAcquireLock = false;
            // A LockType value that has no case here leaves the flags as they were.
            switch(LockType)
            {
                case LockType.HARDLOCK:
                    // If the file is read-only, ask the user if they want
                    // to continue reading the file or not.
                    this.User = this._FileLockResolver.GetLockUser(filename);
                    this.Time = this._FileLockResolver.GetLockTime(filename);

                    _Selector = this._Builder.CreateLockSelector(User, Time);
                    _Selector.Execute();

                    // For a hard lock, any answer other than Cancel opens the file read-only; this
                    // branch never acquires the lock.
                    if (_Selector.LockDialogResult == LockResponse.Cancel)
                    {
                        this.SetLockCancelled();
                        break;
                    }

                    this._FileLockResolver.AddReadOnlyFile(filename);
                    this.SetReadOnlyLock();

                    break;

                case LockType.SOFTLOCK:
                    // If the file is locked, ask the user if they want
                    // proceed and possibly disconnect that user or
                    // continue reading the file in read-only mode.
                    this.User = this._FileLockResolver.GetLockUser(filename);
                    this.Time = this._FileLockResolver.GetLockTime(filename);

                    this._Selector = this._Builder.CreateLockSelector(User, Time);
                    this._Selector.Execute();

                    if (this._Selector.LockDialogResult == LockResponse.Cancel)
                    {
                        this.SetLockCancelled();
                        break;
                    }

                    // For a soft lock, Cancel ends the attempt and OpenReadOnly registers the file
                    // as read-only; any other answer tries to take the lock.
                    if (this._Selector.LockDialogResult == LockResponse.OpenReadOnly)
                    {
                        this._FileLockResolver.AddReadOnlyFile(filename);
                        this.SetReadOnlyLock();
                        break;
                    }

                    canAcquireLock = this._FileLockResolver.AcquireLock(filename);
                    Debug.WriteLineIf(!canAcquireLock, "Lock was not acquired");

                    // A failed acquisition ends with all three flags false, the same state as a
                    // fresh instance, so the flags alone do not tell the two apart.
                    if (canAcquireLock)
                    {
                        this.SetReadWriteLock();
                    }
                    else
                    {
                        this.SetNoLock();
                    }

                    break;

                case LockType.NONE:
                    // No lock, open in read-write mode.

                    canAcquireLock = this._FileLockResolver.AcquireLock(filename);
                    Debug.WriteLineIf(!canAcquireLock, "Lock was not acquired");

                    if (canAcquireLock)
                    {
                        this.SetReadWriteLock();
                    }
                    else
                    {
                        this.SetNoLock();
                    }

                    break;
            }
        }

        /// <summary>
        /// In the order LockCancelled, ReadOnly, FileLocked, the flag states are: cancelled (true,
        /// false, false), read-only (false, true, true), read-write (false, false, true), and no
        /// lock with all three false.
        /// </summary>
        private void SetLockCancelled()
        {
            this.LockCancelled = true;
            this.ReadOnly = false;
            this.FileLocked = false;
        }

        private void SetReadOnlyLock()
        {
            this.LockCancelled = false;
            this.ReadOnly = true;
            this.FileLocked = true;
        }

        private void SetReadWriteLock()
        {
            this.LockCancelled = false;
            this.ReadOnly = false;
            this.FileLocked = true;
        }

        private void SetNoLock()
        {
            this.LockCancelled = false;
            this.ReadOnly = false;
            this.FileLocked = false;
        }
        #endregion

        #region Properties

        public string User { get; set; }

        public string Time { get; set; }

        /// <summary>
        /// Result of the last GetLockType call; it selects the branch taken in ResolveLock.
        /// </summary>
        public LockType LockType { get; set; }

        #endregion

    }
}
