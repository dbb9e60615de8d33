using System;
using System.Windows;
using Rennetor.Command;
using Rennetor.NData;
using RallaVik;

namespace IxteTia.CommandHandling
{
    /// <summary>
    /// Tells the user that a command was refused because another client holds the server: one
    /// message at a time, on the dispatcher, naming the host and user that hold it. A refused
    /// command that was waited for is not run again. A sign-in that offers to take the server
    /// over gets no message: its callback asks the user.
    /// </summary>
    public class ServerLockedHandler
    {
        private readonly DesktopApplication desktopApp;
        private volatile bool showing;

        public ServerLockedHandler(DesktopApplication desktopApp)
        {
            this.desktopApp = desktopApp;
        }

        public void Handle(BridgeCommand command, NServerLockedInfo lockedInfo, bool runAndWait)
        {
            if (showing || (command as AutenticateCommandBase)?.UnlockServerCallback?.UnlockServer != null)
            {
                return;
            }
            showing = true;
            Action show = () =>
            {
                try
                {
                    MainWindow window = desktopApp.WindowManager.GetTopMostWindow();
                    string text = FlLocale.getString("Another_RENNETOR_Multiphysics_client_is_connected") + "\n\n"
                        + FlLocale.getString("Host_name") + ": " + lockedInfo.HostName + "\n"
                        + FlLocale.getString("Username") + ": " + lockedInfo.UserName;
                    string title = FlLocale.getString("Server_in_use", true);
                    if (window != null && window.MainView != null && window.MainView.GetOwner().IsVisible)
                    {
                        MessageBox.Show(window.MainView.GetOwner(), text, title, MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                    else
                    {
                        MessageBox.Show(text, title, MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                }
                finally
                {
                    showing = false;
                }
            };
            var dispatcher = desktopApp.WindowManager.GetDispatcher();
            if (dispatcher.CheckAccess())
            {
                show();
            }
            else
            {
                dispatcher.BeginInvoke(show);
            }
        }
    }
}
