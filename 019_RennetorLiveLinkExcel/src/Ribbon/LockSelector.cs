/*
 * Supplies the localized caption, message, button texts, icon and warning picture for the
 * locked-file question. Execute shows a LockDialog with itself as the command, and the dialog's
 * controller reads these values. The answer is kept in LockDialogResult and defaults to Cancel.
 */
using System.Drawing;
using System.Windows.Forms;
using Rennetor.LiveLink.Excel.Core.Interfaces;
using Rennetor.LiveLink.Excel.Core.Util;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    /// <summary>
    /// Tells that another user holds the model file and asks whether to open it read-only, reset
    /// the lock, or cancel.
    /// </summary>
    public class LockSelector : ILockSelector
    {
        private readonly ILocalisationResolver _Localisation;

        public LockSelector(ILocalisationResolver localisation, string user, string time)
        {
            _Localisation = localisation;
            User = user;
            Time = time;
            // The answer starts as Cancel, so a caller that reads it without any choice being made
            // sees Cancel.
            LockDialogResult = LockResponse.Cancel;
        }

        public string User { get; private set; }
        public string Time { get; private set; }
        public LockType LockType { get; set; } = LockType.SOFTLOCK;
        public LockResponse LockDialogResult { get; set; }

        public string Title { get { return _Localisation.LocalizeAndCapitalize("File_locked", false); } }
        /// <summary>
        /// The user and time are inserted as given. For user "u1" and time "t1", the message ends
        /// in "u1 (t1)".
        /// </summary>
        public string MessageLabel { get { return string.Format("{0} {1} ({2})", _Localisation.Localize("The_file_is_locked_by"), User, Time); } }
        public string OpenReadOnlyButton { get { return _Localisation.Localize("Open_read_only"); } }
        public string ResetOpenButton { get { return _Localisation.Localize("Reset_lock_and_open"); } }
        public string CancelButtonText { get { return _Localisation.Localize("Cancel"); } }
        public Icon FormIcon { get { return Icon.FromHandle(Properties.Resources.rennetor_medium.GetHicon()); } }
        public Image PictureBoxImage { get { return SystemIcons.Warning.ToBitmap(); } }

        public void Execute()
        {
            // Resetting on each call keeps an answer from an earlier run from carrying over.
            LockDialogResult = LockResponse.Cancel;
            using (var dialog = new LockDialog(this))
            {
                dialog.ShowDialog();
            }
        }
    }
}
