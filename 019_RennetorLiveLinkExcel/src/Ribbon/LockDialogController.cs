/*
 * Connects a lock dialog view to a LockSelector. On construction it copies the selector's
 * captions, image, lock type, user and time into the view, and each button handler copies the
 * view's LockDialogResult back into the selector. The command must be a LockSelector; any other
 * ICommand makes the as-cast yield null, and the first member access then throws
 * NullReferenceException.
 */
using System;
using Rennetor.LiveLink.Excel.Core.Interfaces;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    /// <summary>
    /// The controller binds the view an the command
    /// </summary>
    public class LockDialogController : IFormController
    {
        private readonly ILockDialogView _View;
        private readonly ICommand _Command;

        public LockDialogController(ILockDialogView view, ICommand command)
        {
            if (view == null) throw new ArgumentNullException("view");
            if (command == null) throw new ArgumentNullException("command");
            _View = view;
            _Command = command;
            // Binding from the constructor means the view is filled before any handler can run.
            Bind();
        }

        public void Bind()
        {
            var lockBox = _Command as LockSelector;
            _View.Title = lockBox.Title;
            _View.MessageLabel = lockBox.MessageLabel;
            _View.OpenReadOnlyButton = lockBox.OpenReadOnlyButton;
            _View.PictureBoxImage = lockBox.PictureBoxImage;
            _View.ResetOpenButton = lockBox.ResetOpenButton;
            _View.LockType = lockBox.LockType;
            _View.FormIcon = lockBox.FormIcon;
            _View.CancelButtonText = lockBox.CancelButtonText;
            _View.User = lockBox.User;
            _View.Time = lockBox.Time;
        }

        /// <summary>
        /// All three handlers do the same copy, so the view must set its LockDialogResult before
        /// calling whichever handler matches the pressed button.
        /// </summary>
        public void OnReadOnlyButtonClick()
        {
            LockSelector lockBox = _Command as LockSelector;
            lockBox.LockDialogResult = _View.LockDialogResult;

        }
        public void OnResetOpenButtonClick()
        {
            LockSelector lockBox = _Command as LockSelector;
            lockBox.LockDialogResult = _View.LockDialogResult;
        }

        public void OnCancelButtonClick()
        {
            LockSelector lockBox = _Command as LockSelector;
            lockBox.LockDialogResult = _View.LockDialogResult;
        }

    }
}
