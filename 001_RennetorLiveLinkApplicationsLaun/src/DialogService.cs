/*
 * Shows the launcher's modal dialogs: error dialogs with a server or product icon, optionally with
 * a link, and an open-file dialog for picking an .mph or .mphapp file. Each dialog is shown modal
 * to DialogOwner or the given owner when one is set, and without an owner otherwise. While the
 * file dialog is open, a MessageListner hooks the window that was in the foreground. On the first
 * idle notification from a dialog whose caption matches the file dialog title, it sends that
 * dialog the product icon.
 */
using System;
using System.Runtime.InteropServices;
using Rennetor.LiveLink.ApplicationsLaunching.Interfaces;
using System.Windows.Forms;
using System.Security.Permissions;
using Rennetor.LiveLink.ApplicationsLaunching.Views;
using System.Text;
using Rennetor.LiveLink.ApplicationsLaunching.Properties;

namespace Rennetor.LiveLink.ApplicationsLaunching
{
    class DialogService : IDialogService
    {
        public IWin32Window DialogOwner { get; set; }

        /// <summary>
        /// The public overloads pass the message first and fall back to the title "Error" and no
        /// link.
        /// </summary>
        public void CreateRennetorServerErrorDialog(string title, string message)
        {
            ShowRennetorServerErrorDialog(message, title);
        }

        public void CreateRennetorServerErrorDialog(string title, string message, string linkText, string linkUrl)
        {
            ShowRennetorServerErrorDialog(message, title, linkText, linkUrl);
        }

        public void CreateRennetorServerErrorDialog(string message)
        {
            ShowRennetorServerErrorDialog(message);
        }

        public void CreateRennetorErrorDialog(string title, string message)
        {
            ShowRennetorErrorDialog(message, title);
        }

        public void CreateRennetorErrorDialog(string message)
        {
            ShowRennetorErrorDialog(message);
        }

        /// <summary>
        /// A non-null linkText marks that text inside the message as a link. When linkUrl is null
        /// or empty, the link target is the linkText string itself.
        /// </summary>
        private void ShowRennetorServerErrorDialog(string message, string title = "Error", string linkText = null, string linkUrl = null)
        {
            var error = new ErrorDialog();
            error.Text = title;
            error.Message = message;
            if (linkText != null)
            {
                if (string.IsNullOrEmpty(linkUrl))
                    linkUrl = linkText;

                error.MarkTextAsLink(linkText, linkUrl);
            }
            
            // Server errors use the server icon, and general errors below use the medium product
            // icon.
            error.Icon = System.Drawing.Icon.FromHandle(Resources.rennetor_server.GetHicon());

            if (DialogOwner != null)
            {
                error.ShowDialog(DialogOwner);    
            }
            else
            {
                error.ShowDialog();    
            }
        }

        /// <summary>
        /// Works like the server error dialog, but with no link support and with the medium product
        /// icon.
        /// </summary>
        private void ShowRennetorErrorDialog(string message, string title = "Error")
        {
            var error = new ErrorDialog();
            error.Text = title;
            error.Message = message;

            error.Icon = System.Drawing.Icon.FromHandle(Resources.rennetor_medium.GetHicon());

            if (DialogOwner != null)
            {
                error.ShowDialog(DialogOwner);
            }
            else
            {
                error.ShowDialog();
            }
        }

        /// <summary>
        /// Both overloads return the chosen path. They return an empty string when the dialog
        /// closes with anything other than OK.
        /// </summary>
        public string ShowRunApplicationsDialog(ILocalization localization, IWin32Window dialogOwner)
        {
            return CreateAndShowApplicationsDialog(localization, dialogOwner);
        }

        public string ShowRunApplicationsDialog(ILocalization localization)
        {
            return CreateAndShowApplicationsDialog(localization);
        }

        private string CreateAndShowApplicationsDialog (ILocalization localization, IWin32Window dialogOwner = null)
        {
            string filename = string.Empty;

            OpenFileDialog fileDialog = new OpenFileDialog();
            fileDialog.Multiselect = false;
            // Only the display text is localized. The pattern after the '|' stays fixed, so only
            // .mph and .mphapp files are listed.
            fileDialog.Filter = localization.LocalizeAndCapitalize("RENNETOR_Application") + " (*.mph;*.mphapp)|*.mph;*.mphapp";
            fileDialog.Title = localization.LocalizeAndCapitalize("Run_application");

            DialogResult creatingFileDialogResult;

            // Created before ShowDialog, so it attaches to the window that is in the foreground at
            // that moment. Clearing IsOpenFileDialogCalled arms it for the icon change.
            MessageListner messageListner = new MessageListner();
            messageListner.DialogTitle = fileDialog.Title;
            messageListner.IsOpenFileDialogCalled = false;

            if (dialogOwner != null)
            {
                creatingFileDialogResult = fileDialog.ShowDialog(dialogOwner);
            }
            else
            {
                creatingFileDialogResult = fileDialog.ShowDialog();
            }
            if (creatingFileDialogResult == DialogResult.OK)
            {
                filename = fileDialog.FileName;
            }

            // Detaches the listener from the hooked window, so later messages no longer pass
            // through its WndProc.
            messageListner.ReleaseHandle();
            messageListner = null;

            return filename;
        }
    }

    /// <summary>
    /// Subclasses an existing window only to put the product icon on the file dialog. The flag
    /// starts true, which means disarmed, until the caller clears it.
    /// </summary>
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    class MessageListner : NativeWindow
    {
        private bool m_IsOpenFileDialogCalled = true;

        public bool IsOpenFileDialogCalled
        {
            get
            {
                return m_IsOpenFileDialogCalled;
            }
            set
            {
                m_IsOpenFileDialogCalled = value;
            }
        }

        string m_DialogTitle;

        public string DialogTitle
        {
            get
            {
                return m_DialogTitle;
            }
            set
            {
                m_DialogTitle = value;
            }
        }

        /// <summary>
        /// Hooks whatever window is in the foreground at construction. The idle message reaches
        /// this window only if it owns the file dialog, so in any other case no icon is set.
        /// </summary>
        public MessageListner()
        {
            AssignHandle(GetForegroundWindow());
        }

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int SendMessage(IntPtr hWnd, int wMsg, int wParam, IntPtr lParam);

        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern int GetWindowTextLength(IntPtr hWnd);

        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern int GetWindowText(IntPtr hWnd, StringBuilder lpString, int nMaxCount);

        [DllImport("user32.dll")]
        private static extern bool UpdateWindow(IntPtr hWnd);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern IntPtr GetWindow(IntPtr hWnd, int uCmd);

        [DllImport("user32.dll")]
        private static extern IntPtr GetForegroundWindow();

        protected override void WndProc(ref Message m)
        {
            // A WParam of 0 means the idle source is a dialog box, and LParam then carries that
            // dialog's handle. The caption comparison picks out the file dialog among any other
            // dialogs.
            if (!IsOpenFileDialogCalled && m.Msg == 0x121 && (int)m.WParam == 0)      //WM_ENTERIDLE = 289
            {
                IntPtr dialogHandle = m.LParam;
                if (GetWindowText(dialogHandle).CompareTo(DialogTitle) == 0)
                {
                    SendMessage(dialogHandle, 0x0080, 0, Properties.Resources.rennetor_medium.GetHicon()); //WM_SETICON = 0x0080
                    UpdateWindow(dialogHandle);
                    // Setting the flag makes later idle messages skip the icon step. base.WndProc
                    // runs for every message, so the hooked window keeps its normal handling.
                    IsOpenFileDialogCalled = true;
                }
            }
            base.WndProc(ref m);
        }

        private string GetWindowText(IntPtr windowHandle)
        {
            int length = GetWindowTextLength(windowHandle);
            // The buffer holds the reported length plus one for the terminator. For example, a
            // 15-character title gets capacity 16.
            StringBuilder sb = new StringBuilder(length + 1);
            GetWindowText(windowHandle, sb, sb.Capacity);
            string windowText = sb.ToString();

            return windowText;
        }
    }
}
