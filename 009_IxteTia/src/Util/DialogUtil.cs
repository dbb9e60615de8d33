/*
 * Turns question, file, directory, request and message descriptions into WPF, Win32 and Windows
 * Forms dialogs, and returns the user's choice as a result, a path, a string or nothing. Question
 * descriptions pass through three mappers that pick the button set, the icon and the default
 * answer. For custom buttons the button mapper also writes the captions into the shared static
 * CustomDialogOptions. Each MessageBox.Show that relies on those captions is bracketed between
 * BeginHook and EndHook, with EndHook in a finally block so an exception still ends the hook.
 */
using System;
using System.IO;
using System.Windows;
using Rennetor.NData;
using RallaVik;

namespace IxteTia.Util
{

    public class DialogUtil
    {
        public static MessageBoxResult ShowQuestionDialog(NQuestionDialog question, Window owner = null)
        {
            string title = question.Title;
            string message = question.Question;
            // ToMessageBoxButton runs here, before BeginHook below, so any custom captions are
            // already stored in CustomDialogOptions when the hook begins.
            MessageBoxButton msgBoxButton = ToMessageBoxButton(question);
            MessageBoxImage msgBoxImage = ToMessageBoxImage(question.GetIcon());
            MessageBoxResult msgBoxDefaultAnswer = ToDefaultAnswer(question);
            MessageBoxOptions msgBoxOptions = MessageBoxOptions.None;
            try
            {
                // The hook is entered only for custom questions, and the finally block tests the
                // same condition, so each BeginHook gets exactly one EndHook even if Show throws.
                if (question.IsCustomDialog())
                    CustomDialogOptions.BeginHook();
                return MessageBox.Show(message, title, msgBoxButton, msgBoxImage, msgBoxDefaultAnswer, msgBoxOptions);
            }

            finally
            {
                if (question.IsCustomDialog())
                    CustomDialogOptions.EndHook();

            }
        }

        /// <summary>
        /// Shows the same mapped question through QuestionDialogView instead of a message box, and
        /// returns the view model's tuple of a MessageBoxResult and a Boolean. ShowDialog blocks
        /// until the view closes, so Result is read only after the user has answered. The custom
        /// flag goes to the view model rather than to the hook, but ToMessageBoxButton still writes
        /// the custom captions into CustomDialogOptions as a side effect.
        /// </summary>
        public static Tuple<MessageBoxResult, Boolean> ShowQuestionOptionDialog(NQuestionDialog question, Window owner = null)
        {
            string title = question.Title;
            string message = question.Question;
            MessageBoxButton msgBoxButton = ToMessageBoxButton(question);
            MessageBoxImage msgBoxImage = ToMessageBoxImage(question.GetIcon());
            MessageBoxResult msgBoxDefaultAnswer = ToDefaultAnswer(question);

            var viewModel = new IxteTia.Controls.QuestionDialogViewModel(msgBoxButton, msgBoxDefaultAnswer, msgBoxImage, question.IsCustomDialog())
            {
                Title = title,
                Question = message
            };

            var dialog = new IxteTia.Controls.QuestionDialogView(owner, viewModel);
            dialog.ShowDialog();
            return viewModel.Result();
        }


        /// <summary>
        /// Custom defaults line up with the button sets that ToMessageBoxButton picks: button 1 is
        /// Yes and button 2 is No. Button 3 is No when there are two names and Cancel otherwise;
        /// for example, two names with default CUSTOM_BUTTON3 give No. Any unmatched value falls
        /// back to Cancel.
        /// </summary>
        static MessageBoxResult ToDefaultAnswer(NQuestionDialog question)
        {
            switch (question.GetDefaultAnswer())
            {
                case NQuestionDialog.Result.CANCEL:
                    return MessageBoxResult.Cancel;
                case NQuestionDialog.Result.NO:
                    return MessageBoxResult.No;
                case NQuestionDialog.Result.OK:
                    return MessageBoxResult.OK;
                case NQuestionDialog.Result.YES:
                    return MessageBoxResult.Yes;
                case NQuestionDialog.Result.CUSTOM_BUTTON1:
                    return MessageBoxResult.Yes;
                case NQuestionDialog.Result.CUSTOM_BUTTON2:
                    return MessageBoxResult.No;
                case NQuestionDialog.Result.CUSTOM_BUTTON3:
                    return question.ButtonNames.Length == 2 ? MessageBoxResult.No : MessageBoxResult.Cancel;
                default:
                    return MessageBoxResult.Cancel;
            }
        }

        /// <summary>
        /// ERROR, INFORMATION and WARNING map to the Hand, Asterisk and Exclamation members.
        /// QUESTION and any unknown value both give the question icon.
        /// </summary>
        static MessageBoxImage ToMessageBoxImage(NQuestionDialog.DlgImage icon)
        {
            NQuestionDialog.DlgImage msgBoxImage = icon;
            switch (msgBoxImage)
            {
                case NQuestionDialog.DlgImage.ERROR:
                    return MessageBoxImage.Hand;
                case NQuestionDialog.DlgImage.INFORMATION:
                    return MessageBoxImage.Asterisk;
                case NQuestionDialog.DlgImage.QUESTION:
                    return MessageBoxImage.Question;
                case NQuestionDialog.DlgImage.WARNING:
                    return MessageBoxImage.Exclamation;
                default:
                    return MessageBoxImage.Question;
            }
        }

        /// <summary>
        /// Unknown button kinds fall back to OK/Cancel.
        /// </summary>
        static MessageBoxButton ToMessageBoxButton(NQuestionDialog question)
        {
            switch (question.GetButton())
            {
                case NQuestionDialog.Button.OK_CANCEL:
                    return MessageBoxButton.OKCancel;
                case NQuestionDialog.Button.YES_NO:
                    return MessageBoxButton.YesNo;
                case NQuestionDialog.Button.YES_NO_CANCEL:
                    return MessageBoxButton.YesNoCancel;
                case NQuestionDialog.Button.CUSTOM:
                    // The count is taken from ButtonNames, but the captions come from
                    // ButtonDescriptions. Three names give Yes/No/Cancel with descriptions 0 to 2.
                    // Any other count gives Yes/No with descriptions 0 and 1, so at least two
                    // descriptions are needed or the indexing throws. The captions stay in the
                    // static fields until the next writer replaces them.
                    if (question.ButtonNames.Length == 3)
                    {
                        CustomDialogOptions.Yes = question.ButtonDescriptions[0];
                        CustomDialogOptions.No = question.ButtonDescriptions[1];
                        CustomDialogOptions.Cancel = question.ButtonDescriptions[2];
                        return MessageBoxButton.YesNoCancel;
                    }
                    else
                    {
                        CustomDialogOptions.Yes = question.ButtonDescriptions[0];
                        CustomDialogOptions.No = question.ButtonDescriptions[1];
                        return MessageBoxButton.YesNo; ;
                    }
                default:
                    return MessageBoxButton.OKCancel;

            }
        }

        /// <summary>
        /// Returns the chosen path, or null when the user cancels. Any dialog type other than open,
        /// save or save-overwrite throws CsException.
        /// </summary>
        public static String ShowFileDialog(NFileDialog nFileDialog, Window owner)
        {

            String resultStr = null;
            var title = nFileDialog.Title;
            var startLocation = nFileDialog.StartLocation;
            var dialogType = nFileDialog.GetOperationType();
            var filter = nFileDialog.GetFilter();
            bool preserveDirectory = true;
            switch (dialogType)
            {
                case NFileDialog.Type.OPEN:
                    {
                        var dlg = new Microsoft.Win32.OpenFileDialog();
                        dlg.Title = title;
                        dlg.Multiselect = false;
                        dlg.AddExtension = preserveDirectory;
                        dlg.Filter = filter;
                        // The Win32 dialog's FilterIndex is one-based, so the description's index
                        // is treated as zero-based and shifted; index 0 selects filter 1.
                        dlg.FilterIndex = nFileDialog.FilterIndex + 1;
                        // A directory start location becomes the initial folder, and a file start
                        // location contributes only its folder. Anything else leaves the dialog's
                        // own default.
                        if (Directory.Exists(startLocation))
                        {
                            dlg.InitialDirectory = Path.GetFullPath(startLocation);
                        }
                        else if (File.Exists(startLocation))
                        {
                            dlg.InitialDirectory = Path.GetDirectoryName(startLocation);
                        }
                        // ShowDialog returns a nullable bool, so only an explicit true counts as
                        // acceptance; null and false both leave the result null.
                        var show = owner == null ? dlg.ShowDialog() : dlg.ShowDialog(owner);
                        if (show == true)
                        {
                            resultStr = dlg.FileName;
                        }
                        break;
                    }
                case NFileDialog.Type.SAVE:
                case NFileDialog.Type.SAVE_OVERWRITE:
                    {
                        var dlg = new Microsoft.Win32.SaveFileDialog();
                        dlg.Title = title;
                        dlg.AddExtension = preserveDirectory;
                        dlg.Filter = filter;
                        if (Directory.Exists(startLocation))
                        {
                            dlg.InitialDirectory = Path.GetFullPath(startLocation);
                        }
                        else if (File.Exists(startLocation) || Directory.Exists(Path.GetDirectoryName(startLocation)))
                        {
                            dlg.FileName = Path.GetFileName(startLocation);
                            dlg.InitialDirectory = Path.GetDirectoryName(startLocation);
                        }
                        // When the start location supplied no name, Untitled is offered instead of
                        // an empty name box.
                        if ("" == dlg.FileName)
                        {
                            dlg.FileName = "Untitled";
                        }
                        dlg.FilterIndex = nFileDialog.FilterIndex + 1;
                        //true overwrite, false will not prompt.
                        dlg.OverwritePrompt = dialogType != NFileDialog.Type.SAVE_OVERWRITE;

                        var show = owner == null ? dlg.ShowDialog() : dlg.ShowDialog(owner);
                        if (show == true)
                        {
                            resultStr = dlg.FileName;
                        }
                        break;
                    }
                default:
                    throw new CsException("Unknown NFileDialog type.");
            }
            return resultStr;
        }

        /// <summary>
        /// Joins the title and the description for the folder browser. When both are non-empty the
        /// result is the title, then a colon and a newline, then the description; when only one is
        /// non-empty it appears alone; when neither is, the result is empty.
        /// </summary>
        public static String ShowDirectoryDialog(NDirectoryDialog nDirectoryDialog, Window owner)
        {
            String resultString = null;

            var title = nDirectoryDialog.Title;
            var description = nDirectoryDialog.Description;

            // If the trail is also there add : and also description.
            var totalTitle = title;

            if (description.Length != 0)
            {
                if (totalTitle.Length != 0)
                {
                    totalTitle += ":\n";
                }

                totalTitle += description;
            }

            var dlg = new System.Windows.Forms.FolderBrowserDialog();

            dlg.ShowNewFolderButton = true;
            dlg.Description = totalTitle;
            dlg.SelectedPath = nDirectoryDialog.StartLocation;

            // Windows Forms dialogs take an IWin32Window owner, so the WPF owner is wrapped in
            // Wpf32Window. Only OK returns the selected path; any other result returns null.
            var res = owner == null ? dlg.ShowDialog() : dlg.ShowDialog(new Wpf32Window(owner));

            if (res == System.Windows.Forms.DialogResult.OK)
            {
                resultString = dlg.SelectedPath;
            }

            return resultString;
        }

        /// <summary>
        /// Blocks until the request window closes, then returns whatever its Answer holds.
        /// </summary>
        public static string ShowRequestDialog(NRequestDialog nRequestDialog, Window owner)
        {
            var inputWindow = new RequestViewWindow(owner, nRequestDialog.Title, nRequestDialog.Question, nRequestDialog.DefaultString);
            inputWindow.ShowDialog();
            return inputWindow.Answer;
        }

        public static void ShowMessageDialog(NMessageDialog nMessageDialog, Window owner)
        {
            // Always a single OK button with the information icon, owned by the given window.
            MessageBox.Show(owner, nMessageDialog.Message, nMessageDialog.Title, MessageBoxButton.OK, MessageBoxImage.Information);
        }

        public static void ShowLicenseExpiredDialog(string url)
        {
            var title = FlLocale.getString("RENNETOR_Error", true);
            var message = FlLocale.getString("Your_license_has_expired_Further_information_is_available_by_clicking_Go_to_Web_Page");
            MessageBoxResult ret;
            // The captions are set before BeginHook, so the Yes and No buttons carry the localized
            // go-to-web-page and cancel texts.
            CustomDialogOptions.Yes = FlLocale.getString("Go_to_web_page", true);
            CustomDialogOptions.No = FlLocale.getString("Cancel", true);
            try
            {
                CustomDialogOptions.BeginHook();

                ret = MessageBox.Show(message, title, MessageBoxButton.YesNo, MessageBoxImage.Error, MessageBoxResult.Yes);

            }
            finally
            {
                CustomDialogOptions.EndHook();
            }
            // Only a Yes answer hands the url to Process.Start; Cancel or closing the box does
            // nothing further.
            if (ret == MessageBoxResult.Yes)
            {
                System.Diagnostics.Process.Start(url);
            }
        }

        public static MessageBoxResult ShowExitWhileBusyDialog(Window owner)
        {
            var title = FlLocale.getString("Exit", true);
            // The message wording depends on whether this is an application client. Both variants
            // say the work keeps running remotely after exit.
            var message = SystemUtil.IsApplicationClient()?
                FlLocale.getString("Exiting_while_the_operation_is_in_progress_will_leave_the_application_running_on_the_server._You_can_reconnect_to_it_later") :
                FlLocale.getString("Exiting_the_RENNETOR_Multiphysics_client_while_the_operation_is_in_progress_will_leave_the_server_running._You_can_reconnect_to_it_later");
            CustomDialogOptions.Yes = FlLocale.getString("Exit", true);
            CustomDialogOptions.No = FlLocale.getString("Cancel", true);
            try
            {
                CustomDialogOptions.BeginHook();

                // No is the default button, so pressing Enter cancels the exit. The return inside
                // try still runs EndHook in the finally block.
                return MessageBox.Show(message, title, MessageBoxButton.YesNo, MessageBoxImage.Warning, MessageBoxResult.No);
            }
            finally
            {
                CustomDialogOptions.EndHook();
            }
        }
    }
}
