/*
 * Shows a window with localized server-in-use text and the given host and user names. OK and
 * Cancel each close the window first and then run the matching optional callback.
 */
using System;
using System.Windows;

using RallaVik;

namespace IxteTia
{
	/// <summary>
	/// Interaction logic for UnlockDesktopDialog.xaml
	/// </summary>
	public partial class UnlockDesktopDialog : Window
	{
		public Action OkAction { get; set; }

		public Action CancelAction { get; set; }

        public UnlockDesktopDialog(String hostName, String userName)
		{
			InitializeComponent();
            // Takes its text from the same key as TitleText, but the call passes an extra true
            // argument.
            Title = FlLocale.getString("Server_in_use", true);
			ErrorIcon.Source = Controls.WidgetUtil.SystemWarning;
			TitleText.Text = FlLocale.getString("Server_in_use");
            LockedText.Text = FlLocale.getString("Another_RENNETOR_Multiphysics_client_is_connected");
            UnlockText.Text = FlLocale.getString("Disconnect_the_client_and_connect");
            HostLabel.Text = FlLocale.getString("Host_name") + ":";
			HostName.Text = hostName;
            UserLabel.Text = FlLocale.getString("Username") + ":";
			UserName.Text = userName;
			OKButton.Content = FlLocale.getString("OK");
			CancelButton.Content = FlLocale.getString("Cancel"); 
		}

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            // Close runs before the callback, so the callback sees the dialog already closed. A
            // null callback only closes it.
            Close();
            if (OkAction != null)
            {
                OkAction();
            }
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
            if (CancelAction != null)
            {
                CancelAction();
            }
        }
	}
}
