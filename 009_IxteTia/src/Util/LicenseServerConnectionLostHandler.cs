/*
 * Drives the dialog shown when the license server connection is lost or the server shuts down,
 * reacting to a stream of connection events. A loss or shutdown opens the view with save and exit
 * actions. A reconnect closes the view and resumes the session, unless a save started from the
 * view is still running. In that case the reconnect is remembered and handled once the autosave
 * result arrives. Two flags carry this state between events, and the view reference doubles as the
 * dialog-open indicator.
 */
using System;
using System.Windows;
using Rennetor.NData;
using RallaVik;
using IxteTia.Bridge;
using System.Windows.Controls.Primitives;
using Communication;
using global::Util;

namespace IxteTia.Util
{
    public class LicenseServerConnectionLostHandler
    {
        private LicenseServerConnectionLostView view;

        private bool saveInProgress, connReestablished;

        internal bool DialogIsOpen { get { return view != null; } }

        internal void HandleLicenseServerConnection(NLicenseConnection licenseConnection)
        {
            var eventType  = licenseConnection.GetEventType();
            switch (eventType)
            {
                case NLicenseConnection.EventType.SHUTDOWN:
                case NLicenseConnection.EventType.LOST:
                    connReestablished = false;
                    var isRunning = licenseConnection.RunningOther || licenseConnection.RunningSelf;
                    //A user can save at shutdown
                    bool hasfailover = (licenseConnection.HasRecovery || !licenseConnection.RunningSelf) && !licenseConnection.RunningOther;
                    // Failover holds when HasRecovery is set or RunningSelf is not, and
                    // RunningOther is false. The event and the failover flag pick one of four view
                    // types; for example, LOST without failover gives CONNECTION_LOST_IDLE.
                    var type = eventType == NLicenseConnection.EventType.LOST ?
                                 (hasfailover ? LicenseServerConnectionLostView.Type.CONNECTION_LOST : LicenseServerConnectionLostView.Type.CONNECTION_LOST_IDLE) :
                                 (hasfailover ? LicenseServerConnectionLostView.Type.SHUTDOWN : LicenseServerConnectionLostView.Type.SHUTDOWN_NO_FAILOVER);
                    view = new LicenseServerConnectionLostView(type);
                    var mainWindow = findMainwindow();
                    // Save disables the view and marks a save in progress before running the save
                    // command. The command is told whether nothing was running, a value captured
                    // when the event arrived.
                    view.SaveHandler = () =>
                    {
                        view.SetEnabled(false);
                        saveInProgress = true;
                        App.DesktopApplication.CommandManager.Run(new SaveOnLicenseConnectionLostCommand(mainWindow, !isRunning));
                    };
                    // Exit asks for confirmation over the view, with No as the default, and quits
                    // only on Yes.
                    view.ExitHandler = () => 
                    {
                        var result = MessageBox.Show(view, FlLocale.getString("Unsaved_changes_will_be_lost_if_exiting_the_program_Do_you_want_to_exit"),
                                                      FlLocale.getString(view.TitleText, true), MessageBoxButton.YesNo, MessageBoxImage.None, MessageBoxResult.No);
                        if (result == MessageBoxResult.Yes)
                            forceQuit();
                    };
                    view.SetEnabled(true);
                    view.Owner = mainWindow.MainView.GetOwner();
                    // The modal view is opened through BeginInvoke, so this handler returns before
                    // the dialog shows and can receive later events while it is up.
                    mainWindow.MainView.GetDispatcher().BeginInvoke(new Action(() => mainWindow.MainView.ShowDialog(view)));

                    break;
                 //The connection to the license server has been reestablished.
                case NLicenseConnection.EventType.RECONNECTED:
                    // A reconnect during a save is only recorded; the autosave success or failure
                    // branch then performs the resume.
                    if (saveInProgress)
                    {
                        connReestablished = true;
                        return;
                    }
                    
                    resumeAction(false);
                    break;
                // After a successful save the view is enabled again. If a reconnect arrived in the
                // meantime, the view closes with a message and the session resumes.
                case NLicenseConnection.EventType.AUTOSAVE_SUCCESS:
                    saveInProgress = false;
                    view.SetEnabled(true);
                    if (connReestablished)
                    {
                        resumeAction(true);
                        connReestablished = false;
                    }
                    break;
                // A failed save resumes only if the connection came back meanwhile; otherwise the
                // program is forced to quit.
                case NLicenseConnection.EventType.AUTOSAVE_FAIL:
                    saveInProgress = false;
                    if (connReestablished)
                    {
                        view.SetEnabled(true);
                        resumeAction(true);
                        connReestablished = false;
                    }
                    else
                        forceQuit();
                    break;
            }
        }

        /// <summary>
        /// Presses the view's button by raising its Click event, so the matching handler runs; the
        /// view must be open.
        /// </summary>
        public void ClickSave()
        {
            view.Save.RaiseEvent(new RoutedEventArgs(ButtonBase.ClickEvent));
        }

        public void ClickExit()
        {
            view.Exit.RaiseEvent(new RoutedEventArgs(ButtonBase.ClickEvent));
        }

        /// <summary>
        /// Uses the top-most window, but when its tag is runapplication, the first other visible
        /// window is taken instead. If no other window is visible, the top-most one is kept.
        /// </summary>
        private MainWindow findMainwindow()
        {
            //Check if we are currently loading a model, positno the dialog relative to a none sequence window
            var window = App.DesktopApplication.WindowManager.GetTopMostWindow();

            if ("runapplication" == window.XTag)
            {
                foreach (var w in App.DesktopApplication.WindowManager)
                    if (w != window && w.MainView.GetVisible())
                    {
                        window = w;
                        break;
                    }
            }

            return window;
        }

        /// <summary>
        /// Closing and forgetting the view turns DialogIsOpen false. The resume command carries the
        /// command manager's session token.
        /// </summary>
        private void resumeAction(bool showMsg)
        {
            view.ForceClose();
            view = null;
            if (showMsg)
                MessageBox.Show(FlLocale.getString("The_connection_to_the_license_server_has_been_reestablished"), FlLocale.getString("Connection_reestablished", true), MessageBoxButton.OK);
            App.DesktopApplication.CommandManager.Run(new ResumeLicenseConnReestCommand(App.DesktopApplication.CommandManager.SessionToken));
        }

        /// <summary>
        /// Application clients shut down through the chosen main window with a SHUTDOWN decision;
        /// otherwise every desktop window is closed.
        /// </summary>
        private void forceQuit()
        {
            view.ForceClose();
            view = null;
            if(SystemUtil.IsApplicationClient())
            {
                var mainWindow = findMainwindow();
                mainWindow.MainView.ForceClose(true, ClientShutdownDecision.SHUTDOWN);
            }
            else
                App.DesktopApplication.CloseAllWindows();
        }
    }
}
