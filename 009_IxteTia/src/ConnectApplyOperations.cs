/*
 * Runs the connect window's steps against a bridge command manager, each returning an ApplyResult
 * that tells the window to go on (OK), close the dialog, or treat the server as busy. The connect
 * step blocks on a connect command and then an authentication command, and wires callbacks that
 * put a null command manager on the main window and dispose the current one when the user backs
 * out. Other steps fetch session info, upload a file through a service command, and switch from an
 * old manager to a new one once the graphics side reports disconnection. Initialization sends
 * three commands at once and defers the rest to a graphics-init handler that finishes on a
 * BackgroundWorker.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;

using Rennetor.Logging;
using Rennetor.Command;
using RallaVik;
using Rennetor.NData;
using Rennetor.Communication;
using IxteTia.Bridge;
using CsServerLocator = Util.CsServerLocator;

namespace IxteTia
{
    public class ConnectApplyOperation : IConnectWindowApplyOperation
    {
        /// <summary>
        /// Connect and authentication each block on mgr. A missing connect answer or an expired
        /// license shows an error and closes the dialog. A busy answer from either step, or a
        /// locked answer from authentication, gives SERVER_BUSY.
        /// </summary>
        public ApplyResult Apply(ConnectWindow connectWindow, IBridgeCommandManager mgr, CsServerLocator server)
        {
            // The null manager is installed before mgr is disposed, so the main window never keeps
            // the disposed manager. The connect window is then asked to disconnect the client that
            // holds the given session token.
            Action<string> unlockServerRunnable = delegate(string sessionToken)
            {
                connectWindow.MainWindow.CommandManager = new NullBridgeCommandManager();
                mgr.Dispose();
                connectWindow.DisconnectOtherClient(sessionToken);
            };
            // Does the same teardown as cancelling, then runs the connect window's after-busy hook
            // if one is set.
            Action serverBusyRunnable = delegate()
            {
                connectWindow.MainWindow.CommandManager = new NullBridgeCommandManager();
                mgr.Dispose();
                if (connectWindow.AfterServerBusyHookRunnable != null)
                {
                    connectWindow.AfterServerBusyHookRunnable();
                }
            };
            Action cancelRunnable = delegate()
            {
                connectWindow.MainWindow.CommandManager = new NullBridgeCommandManager();
                mgr.Dispose();
            };

            // The user is asked whether to disconnect the client that holds the server (its host
            // and user come with the sign-in's answer) before the take-over, or else cancels.
            NServerLockedInfo lockedInfo = null;
            // lockedInfo is captured by reference and only assigned after authentication answers,
            // so the dialog reads the host and user at call time. The dialog has an owner only
            // while the connect window is visible.
            Action<string> askToUnlockServer = sessionToken => new UnlockDesktopDialog(lockedInfo.HostName, lockedInfo.UserName)
            {
                Owner = connectWindow.IsVisible ? connectWindow : null,
                OkAction = () => unlockServerRunnable(sessionToken),
                CancelAction = cancelRunnable
            }.ShowDialog();

            Rennetor.CommunicationUtil.ServerBusyCallback serverBusyCallback = new Rennetor.CommunicationUtil.ServerBusyCallback(serverBusyRunnable, cancelRunnable);
            // When the main view is a CAD window view, no unlock callback is given, so no unlock
            // dialog can be offered.
            Rennetor.CommunicationUtil.UnlockServerCallback unlockCallback = connectWindow.MainWindow.MainView.IsCadWindowView()
                    ? Rennetor.CommunicationUtil.UnlockServerCallback.NONE
                    : new Rennetor.CommunicationUtil.UnlockServerCallback(askToUnlockServer, cancelRunnable);

            // Only the busy callback goes on the connect command; the unlock callback is handed to
            // authentication.
            ConnectCommand connectCmd = new ConnectCommand
            {
                ServerBusyCallback = serverBusyCallback
            };

            //Connect
            CommandAnswer connectAnswer = mgr.RunAndWait(connectCmd);
            // A null answer counts as a failed connection; each failure case shows its own error
            // and both close the dialog.
            if (connectAnswer == null || connectAnswer.LicenseExpired != null)
            {
                // Failed connection!
                if (connectAnswer == null)
                {
                    App.ShowErrorDialog(new CsException("Failed_to_connect_to_server"));
                }
                else if (connectAnswer.LicenseExpired != null)
                {
                    App.ShowErrorDialog(new CsException("The_license_has_expired"));
                }
                return ApplyResult.CLOSEDIALOG;
            }

            // Server busy?
            ServerAnswerType connectServerAnswer = connectAnswer.ServerAnswer();
            // A busy server at this point stops the sequence before authentication.
            if (connectServerAnswer == ServerAnswerType.ServerBusy)
            {
                return ApplyResult.SERVER_BUSY;
            }
            
            //Autenticate
            AutenticateCommandBase authCmd = AutenticateCommandBase.create(mgr, serverBusyCallback, unlockCallback);

            CommandAnswer authAnswer = mgr.RunAndWait(authCmd);
            // Stored here so that askToUnlockServer, if the unlock callback fires, shows the
            // holder's host and user name.
            lockedInfo = authAnswer.ServerLockedInfo;

            if (authAnswer.LicenseExpired != null)
            {
                App.ShowErrorDialog(new CsException("The_license_has_expired"));
                return ApplyResult.CLOSEDIALOG;
            }

            // Server busy, or held by another client? Its callback runs once this step is over.
            ServerAnswerType authServerAnswer = authAnswer.ServerAnswer();
            // Locked is reported the same way as busy; the dialog or hook chosen by the callbacks
            // does the rest.
            if (authServerAnswer == ServerAnswerType.ServerBusy || authServerAnswer == ServerAnswerType.Locked)
            {
                return ApplyResult.SERVER_BUSY;
            }

            return ApplyResult.OK;
        }
    }

    public class SessionInfoOperation : IConnectWindowApplyOperation
    {
        /// <summary>
        /// Sends a service command with no parameters. Session info from the answer is handled
        /// before the license check, so the application URI is parsed even when the result is
        /// CLOSEDIALOG.
        /// </summary>
        public ApplyResult Apply(ConnectWindow connectWindow, IBridgeCommandManager mgr, CsServerLocator server)
        {
            ServiceCommand sessionInfoCmd = new ServiceCommand(null, new int[] { 80 });
            CommandAnswer sessionInfoReturned = mgr.RunAndWait(sessionInfoCmd);
            // Only a channel-based manager takes the answer; it fills SessionInfo, and an
            // "applicationuri" entry is passed on as a string.
            if (sessionInfoReturned.Jsonmap != null && mgr is ChannelBasedCommandManager)
            {
                ChannelBasedCommandManager cmgr = (ChannelBasedCommandManager)mgr;
                cmgr.handleServiceAnswer(sessionInfoReturned);
                if (cmgr.SessionInfo.ContainsKey("applicationuri"))
                {
                    App.parseApplicationUri((string)cmgr.SessionInfo["applicationuri"]);
                }
            }
            if (sessionInfoReturned.LicenseExpired != null)
            {
                return ApplyResult.CLOSEDIALOG;
            }
            // Server busy?
            ServerAnswerType connectServerAnswer = sessionInfoReturned.ServerAnswer();
            if (connectServerAnswer == ServerAnswerType.ServerBusy)
            {
                return ApplyResult.SERVER_BUSY;
            }

            return ApplyResult.OK;
        }
    }

    public class FileUploadOperation : IConnectWindowApplyOperation
    {
        /// <summary>
        /// Upload parameters built once in the constructor; Apply swaps "localpath" for an open
        /// stream and may fill in "user".
        /// </summary>
        private Dictionary<string, object> cmdparams;

        public FileUploadOperation(string localfilepath, string remotepath, bool make_public, String[] sharewith)
        {
            cmdparams = new Dictionary<string, object>();
            cmdparams.Add("localpath", localfilepath);
            // Holds only the file-name part, e.g. "C:\data\m.txt" gives "m.txt".
            cmdparams.Add("name", System.IO.Path.GetFileName(localfilepath));
            cmdparams.Add("path", remotepath);
            // Sharing wins over public: sharewith {"a"} with make_public true gives "shared"; no
            // sharing and not public gives null.
            cmdparams.Add("user", (sharewith != null && sharewith.Length > 0) ? "shared" : make_public ? "all" : null);
            cmdparams.Add("sharewith", sharewith);
        }

        /// <summary>
        /// Requires mgr to be a BridgeCommandManager reached through ChannelBasedCommandManager, or
        /// the casts throw. Only the APP client type uploads; any other type closes the dialog.
        /// </summary>
        public ApplyResult Apply(ConnectWindow connectWindow, IBridgeCommandManager mgr, CsServerLocator server)
        {
            CommandAnswer answer = null;
            if (((BridgeCommandManager)((ChannelBasedCommandManager)mgr)).ClientType.Equals(ClientType.APP))
            {
                try
                {
                    // Opened read-only; if the file is missing the exception is caught, answer
                    // stays null, and the dialog closes.
                    System.IO.FileStream fs = new System.IO.FileStream((string)cmdparams["localpath"], System.IO.FileMode.Open, System.IO.FileAccess.Read);
                    cmdparams.Remove("localpath");
                    cmdparams.Add("filestream", fs);
                    // With neither sharing nor public, the upload is made under the manager's own
                    // user name.
                    if (cmdparams["user"] == null)
                    {
                        cmdparams["user"] = ((BridgeCommandManager)((ChannelBasedCommandManager)mgr)).Username;
                    }
                    answer = mgr.RunAndWait(new ServiceCommand(cmdparams, new int[] { 110 }));
                }
                catch (System.IO.FileNotFoundException)
                {
                    // nop
                }
                // A missing answer, an answer with an exception, or an error answer all close the
                // dialog.
                if (answer == null || answer.Exception != null)
                {
                    return ApplyResult.CLOSEDIALOG;
                }
                if (answer.ServiceAnswer.Equals(ServiceAnswerType.ErrorAnswer))
                {
                    return ApplyResult.CLOSEDIALOG;
                }
                else
                {
                    // A successful answer is passed to the channel-based manager, in the same way
                    // as the session info.
                    if (mgr is ChannelBasedCommandManager)
                    {
                        ((ChannelBasedCommandManager)mgr).handleServiceAnswer(answer);
                    }
                    return ApplyResult.OK;
                }
            }
            return ApplyResult.CLOSEDIALOG;
        }
    }

    public class CloseJavaApplyOperation : IConnectWindowApplyOperation
    {
        /// <summary>
        /// The manager being replaced; it is torn down and disposed once the graphics side
        /// disconnects.
        /// </summary>
        IBridgeCommandManager oldCommandManager;
        /// <summary>
        /// The step run with the new manager once the switch is done; its ApplyResult is not used.
        /// </summary>
        IConnectWindowApplyOperation initOperation;

        public CloseJavaApplyOperation(IBridgeCommandManager oldCommandManager, IConnectWindowApplyOperation initOperation)
        {
            this.oldCommandManager = oldCommandManager;
            this.initOperation = initOperation;
        }

        public ApplyResult Apply(ConnectWindow connectWindow, IBridgeCommandManager mgr, CsServerLocator server)
        {
            // The old manager goes back on the main window, so the teardown below is sent through
            // it.
            connectWindow.MainWindow.CommandManager = this.oldCommandManager;

            // The handler runs only once the graphics side reports disconnection, so the graphics
            // context is made again, and the old manager is exited and disposed and the new manager
            // installed, only after the teardown commands below have gone through.
            App.DesktopApplication.GraphicsDisconnectEventHandlers += delegate()
            {
                connectWindow.MainWindow.MainView.CreateGraphicsContext();
                oldCommandManager.RunAndWait(new ExitCommand());
                oldCommandManager.Dispose();

                App.DesktopApplication.FileManager.RemoveTemporaryFiles();
                connectWindow.MainWindow.CommandManager = mgr;
                initOperation.Apply(connectWindow, mgr, server);
            };

            // The graphics context is destroyed first, then temporary views are closed, the old
            // manager disposed and graphics disconnected, each blocking in that order.
            connectWindow.MainWindow.MainView.DestroyGraphicsContext();
            oldCommandManager.RunAndWait(new CloseAllTemporaryViewsCommand());
            oldCommandManager.RunAndWait(new DisposeCommand());
            oldCommandManager.RunAndWait(new DisconnectGraphicsCommand());

            // OK comes back at once, before the disconnect handler has run.
            return ApplyResult.OK;
        }
    }

    public class InitializeApplyOperation : IConnectWindowApplyOperation
    {

        /// <summary>
        /// Null means a first connect; it sets FirstConnect during startup and is passed to
        /// InitializeCommand.
        /// </summary>
        private NDisconnectInfo disconnectInfo;
        /// <summary>
        /// Left as given (possibly null) and handed to InitializeCommand.
        /// </summary>
        private bool? singleDesktop;

        public InitializeApplyOperation(NDisconnectInfo disconnectInfo, bool? singleDesktop)
        {
            this.disconnectInfo = disconnectInfo;
            this.singleDesktop = singleDesktop;
        }

        public ApplyResult Apply(ConnectWindow connectWindow, IBridgeCommandManager mgr, CsServerLocator server)
        {
            // Each open window is prepared before any initialization command is sent.
            foreach (MainWindow window in App.DesktopApplication.WindowManager)
            {
                window.PrepareConnectToServer();
            }

            // Parallel lists: the name at index i goes with the value at index i, so both must
            // grow together.
            List<string> prefProps = new List<string>();
            List<string> prefValues = new List<string>();

            ConnectionPreferences.setConnectionPreferences(prefProps, prefValues, server);
            prefProps.Add("clientserver.connect.porttype");
            // The port type goes as its selected index as text, e.g. the second entry gives "1".
            prefValues.Add(connectWindow.PortType.SelectedIndex.ToString());

            // Attached before the commands at the end of Apply are sent, so it is in place if they
            // lead to the graphics-init event.
            App.DesktopApplication.GraphicsInitEventHandlers += delegate()
            {
                // Graphics phase 2 passes every font family name; phase 3 follows once
                // initialization answers.
                mgr.RunAndWait(new InitializeGraphicsCommand(2, IxteTia.TextRenderer.CsTextRenderer.GetAllFontFamilyNames(), null, null, false));

                InitializeCommand initCommand = new InitializeCommand(false, singleDesktop, prefProps.ToArray(), prefValues.ToArray(), disconnectInfo);
                // The initialization command blocks on a worker thread; the completion handler
                // then runs the rest of the startup.
                BackgroundWorker initWorker = new BackgroundWorker();
                CommandAnswer answer = null;

                initWorker.DoWork += delegate(object s, DoWorkEventArgs e)
                {
                    // answer is shared with the completion handler, which reads it only after this
                    // work has finished.
                    answer = mgr.RunAndWait(initCommand);
                };

                initWorker.RunWorkerCompleted += delegate(object s, RunWorkerCompletedEventArgs e)
                {
                    if (answer != null)
                    {
                        // Phase 3 runs only when an answer came back; a new model is flagged only
                        // when the answer's text is exactly "True".
                        mgr.RunAndWait(new InitializeGraphicsCommand(3, null, answer.ObjectToSelectAfterGraphicsInit, connectWindow.MainWindow.Tag, answer.NewModelInDesktopAfterGraphicsInit == "True"));
                    }
                    // FirstConnect is true only while startup runs and only when there is no
                    // disconnect info; the finally resets it even if startup throws.
                    connectWindow.MainWindow.FirstConnect = disconnectInfo == null;
                    try
                    {
                        connectWindow.MainWindow.MainView.PostApplicationStartup(false, initCommand.MainDesktopVisible);
                    }
                    finally
                    {
                        connectWindow.MainWindow.FirstConnect = false;
                    }

                    mgr.RunAndWait(new PerspectiveCommand(connectWindow.MainWindow, connectWindow.MainWindow.MainView.GetPerspective().ToString(), connectWindow.MainWindow.MainView.GetLastPerspective().ToString()));

                    // The window's pending steps and restore-on-abort are cleared before it
                    // closes; DialogResult is set only when the window is loaded, and it is closed
                    // either way.
                    connectWindow.ApplyOperations = null;
                    connectWindow.RestoreOnAbort = false;
                    if (connectWindow.IsLoaded)
                    {
                        connectWindow.DialogResult = true;
                    }
                    connectWindow.Close();

                    // A command-line file (element 0 and element 1 passed to the open command)
                    // takes priority over an import; the other start-up properties are cleared
                    // afterwards.
                    string[] commandLineFile = SystemUtil.GetCommandLineFilename();
                    if (commandLineFile != null)
                    {
                        mgr.Run(new OpenModelCommand(connectWindow.MainWindow, commandLineFile[0], commandLineFile[1], /* Hidden */ false));
                        SystemUtil.ClearProperty("cs.open");
                        SystemUtil.ClearProperty("cs.edit");
                        SystemUtil.ClearProperty("cs.run");
                    }
                    else
                    {
                        string fileImportDuringStartUp = SystemUtil.GetProperty("cs.importmodel");
                        if (fileImportDuringStartUp != null)
                        {
                            mgr.Run(new ImportModelCommand(connectWindow.MainWindow, fileImportDuringStartUp));
                        }
                        SystemUtil.ClearProperty("cs.importmodel");
                    }

                    // Any window already showing help has it refreshed against the new connection.
                    foreach (MainWindow window in App.DesktopApplication.WindowManager)
                    {
                        if (window.HelpManager.IsShowingHelpView)
                        {
                            mgr.Run(new RefreshHelpCommand(window));
                        }
                    }

                    mgr.Run(new ConnectFinalizedCommand(connectWindow.MainWindow));
                    Logger.Log("Connection sequence finalized.");
                    // The console line and the test-run signal each depend on their own system
                    // property; progress stops in every case.
                    if (SystemUtil.GetProperty("cs.treportinitialized") != null)
                    {
                        Console.Out.WriteLine("INITIALIZED");
                    }
                    if (SystemUtil.GetProperty("cs.testrun", "").Equals("true"))
                    {
                        App.TestRunnerWaitHandle.Set();
                    }
                    IxteTia.Util.InitializationProgressHandler.INSTANCE.Stop();
                };
                initWorker.RunWorkerAsync();
            };

            // Only these three commands block inside Apply; OK is returned before the deferred
            // initialization has run.
            mgr.RunAndWait(new InitializeSystemPropertiesCommand());
            mgr.RunAndWait(new InitializePreferencesCommand());
            mgr.RunAndWait(new InitializeGraphicsCommand(1, null, null, null, false));
            return ApplyResult.OK;
        }
    }

    public class ReInitializeApplyOperation : IConnectWindowApplyOperation
    {
        private readonly IConnectWindowApplyOperation initializationOperation;

        public ReInitializeApplyOperation(IConnectWindowApplyOperation initializationOperation)
        {
            this.initializationOperation = initializationOperation;
        }

        /// <summary>
        /// Implemented explicitly, so this Apply is reached only through the interface; temporary
        /// views close before the wrapped step runs, and its result is passed through.
        /// </summary>
        ApplyResult IConnectWindowApplyOperation.Apply(ConnectWindow connectWindow, IBridgeCommandManager mgr, CsServerLocator server)
        {
            mgr.RunAndWait(new CloseAllTemporaryViewsCommand());
            return initializationOperation.Apply(connectWindow, mgr, server);
        }
    }
}
