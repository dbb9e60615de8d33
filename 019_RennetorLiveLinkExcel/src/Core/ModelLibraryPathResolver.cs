/*
 * Checks files before saving: whether a path opens for read and write, and whether its folder lies
 * under the Rennetor install root, in which case the user must confirm. Both methods share one
 * dialog field and dispose and clear it in finally. So the injected dialog service serves at most
 * one call, and later calls create a new DialogService.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Rennetor.LiveLink.Excel.Core.Interfaces;
using Rennetor.LiveLink.Excel.Core.Util;

namespace Rennetor.LiveLink.Excel.Core
{
    public class ModelLibraryPathResolver : IModelLibraryPathResolver
    {
        private IDialogService _Dialog;
        private readonly IConstants _Constants = new Constants();
        private readonly ILocalisationResolver _Localisation;

        public ModelLibraryPathResolver(IDialogService dialogService, ILocalisationResolver localisationResolver)
        {
            if (dialogService == null) throw new ArgumentNullException("dialogService");
            if (localisationResolver == null) throw new ArgumentNullException("localisationResolver");
            _Dialog = dialogService;
            _Localisation = localisationResolver;
        }

        public bool IsSaveAccessAllowed(string filePath, bool displayError)
        {
            var success = true;

            try
            {
                // Opening and at once closing the file with ReadWrite access is the whole test.
                // Any failure, such as a missing or locked file, lands in the catch.
                using (File.Open(filePath, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite)) { }

            }
            catch (Exception e)
            {
                if (displayError)
                {
                    if (_Dialog == null) _Dialog = new DialogService(_Localisation);
                    _Dialog.ShowErrorDialog(e);
                }
                // The finally block still runs after this return and disposes the dialog.
                return false;
            }
            finally
            {
                if(_Dialog != null)
                {
                    _Dialog.Dispose();
                    _Dialog = null;
                }
            }
            return success;
        }

        public bool CheckModelLibPath(string filename)
        {
            try
            {
                var rennetorInstalledRoot = _Constants.RennetorInstalledRoot;
                // Dropping one trailing backslash lets a directory equal to the root match, e.g.
                // root C:\R\ becomes C:\R, which equals GetDirectoryName of C:\R\a.mph.
                if (rennetorInstalledRoot.EndsWith("\\"))
                    rennetorInstalledRoot = rennetorInstalledRoot.Remove(rennetorInstalledRoot.Length - 1);
                Debug.WriteLine(rennetorInstalledRoot);
                var directory = Path.GetDirectoryName(filename);
                Debug.WriteLine(directory);
                // Case-insensitive prefix test that compares only the first root-length characters
                // of the directory.
                var comparison = string.Compare(directory, 0, rennetorInstalledRoot,
                                                                   0, rennetorInstalledRoot.Length, true);

                if (comparison == 0)
                {
                    var message = _Localisation.Localize("Overwrite_RENNETOR_Application_Libraries_application");
                    if (_Dialog == null)
                        _Dialog = new DialogService(_Localisation);
                    _Dialog.ShowMessageBox(message, "RENNETOR",
                                           MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    // Only an explicit No stops the save, and Yes falls through to return true.
                    if (_Dialog.MessageBoxDialogResult == DialogResult.No)
                        return false;
                }
                return true;
            }
            finally
            {
                if(_Dialog != null)
                {
                    _Dialog.Dispose();
                    _Dialog = null;
                }
            }
        }
    }
}
