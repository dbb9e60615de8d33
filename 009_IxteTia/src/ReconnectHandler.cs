using System;
using Rennetor.Communication;
using CsServerLocator = Util.CsServerLocator;

namespace IxteTia
{
    /// <summary>
    /// Reconnects a desktop whose connection to the server was lost: on the main window's
    /// dispatcher, a reconnect window (ConnectWindow.CreateReconnectWindow: connect, then
    /// initialize again, reopening the lost session by its token) connects to the same server
    /// with the same user and password hash. When that fails, the error is shown and the
    /// reconnect window stays open for the user to try again.
    /// </summary>
    public class ReconnectHandler : ILostConnectionListener
    {
        private readonly MainWindow mainWindow;
        private readonly CsServerLocator server;
        private readonly string user;
        private readonly string passwordHash;
        private readonly string sessionToken;

        public ReconnectHandler(MainWindow mainWindow, CsServerLocator server, string user, string passwordHash, string sessionToken)
        {
            this.mainWindow = mainWindow;
            this.server = server;
            this.user = user;
            this.passwordHash = passwordHash;
            this.sessionToken = sessionToken;
        }

        public void LostConnection()
        {
            mainWindow.Dispatcher.BeginInvoke((Action)Reconnect);
        }

        private void Reconnect()
        {
            ConnectWindow connectWindow = ConnectWindow.CreateReconnectWindow(mainWindow, sessionToken);
            connectWindow.SetInitialSettings(server, user, true);
            App.ConnectWindow = connectWindow;
            try
            {
                connectWindow.Connect(server, user, passwordHash);
            }
            catch (Exception exception)
            {
                App.ShowErrorDialog(exception);
                connectWindow.ShowDialog();
            }
        }
    }
}
