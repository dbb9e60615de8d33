/*
 * Connects the add-in to a server through the model helper, either at a given address or by
 * launching the installed server executable on a free local port. Every successful connect sets
 * the shared IsConnected flag in the globals, and the launched process is stored there too, which
 * is where RennetorProcess reads it. While a launched server starts, this service feeds the
 * progress dialog: it updates ProgressBarValue and raises ProgressChanged before each connect
 * attempt. Connect failures of type CsException become an error dialog and a false result; other
 * exceptions propagate.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading;
using Rennetor.LiveLink.Excel.Core.Interfaces;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    /// <summary>
    /// Connects the add-in to a server, or starts the installation's own server on a free local
    /// port and connects to it; Title, LabelText and ProgressBarValue tell how far the start is,
    /// in the progress dialog shown while it lasts.
    /// </summary>
    public class RennetorServerService : IRennetorServerService
    {
        /// <summary>
        /// Port from which the search for a free port begins.
        /// </summary>
        private const int FirstPort = 2036;
        /// <summary>
        /// Maximum number of connect attempts, one per second, so a start waits about 60 seconds at
        /// most.
        /// </summary>
        private const int StartSteps = 60;

        private readonly IRibbonServiceBuilder _Builder;
        private readonly IExcelAddinSettings _Settings;
        private readonly IModelUtil _ModelUtil;
        private readonly IExcelAddinGlobals _Globals;

        public RennetorServerService(IRibbonServiceBuilder builder, IExcelAddinSettings settings, IModelUtil modelUtil, IExcelAddinGlobals globals, IAPIEngine apiEngine)
        {
            _Builder = builder ?? throw new ArgumentNullException("builder");
            // settings and apiEngine are stored without a null check, unlike the other arguments.
            _Settings = settings;
            _ModelUtil = modelUtil ?? throw new ArgumentNullException("modelUtil");
            _Globals = globals ?? throw new ArgumentNullException("globals");
            APIEngine = apiEngine;
        }

        public event EventHandler ProgressChanged;

        public IAPIEngine APIEngine { get; private set; }

        public Process RennetorProcess
        {
            get { return _Globals.RennetorProcess; }
        }

        public string Title
        {
            get { return _Builder.CreateConstants().RibbonTabText; }
        }

        public Icon FormIcon
        {
            get { return Icon.FromHandle(Properties.Resources.rennetor_medium.GetHicon()); }
        }

        public string LabelText
        {
            // Localised again on every read.
            get { return _Builder.CreateLocalisationResolver().Localize("Starting_RENNETOR_server"); }
        }

        /// <summary>
        /// Percent of the attempts used so far, from 0 to 100.
        /// </summary>
        public int ProgressBarValue { get; private set; }

        public bool Connect(string host, int port, string username, string password, bool passwordIsHashed)
        {
            return Connect(() => _ModelUtil.Connect(host, port, username, password, passwordIsHashed));
        }

        public bool Connect(string host, int port)
        {
            return Connect(() => _ModelUtil.Connect(host, port));
        }

        /// <summary>
        /// Starts the installation's server on the next free port from 2036, then connects to it
        /// once it answers; false when there is no server to start or it never answers.
        /// </summary>
        public bool StartRennetorServer()
        {
            // The executable is expected under bin\win64 of the installation path.
            var exe = Path.Combine(_Builder.CreateRennetorPathResolver().GetRennetorPath(), "bin", "win64", _Builder.CreateConstants().RennetorServerProcessName);
            if (!File.Exists(exe))
            {
                using (var dialog = _Builder.CreateDialogService())
                {
                    dialog.ShowErrorDialog(string.Format("{0}: {1}", _Builder.CreateLocalisationResolver().Localize("File_not_found"), exe));
                }
                return false;
            }

            // The chosen port is passed to the server as "-port n" and used again for the local
            // connect.
            var port = RallaVik.ServerLaunchUtil.GetNextAvailablePortNumber(FirstPort);
            _Globals.RennetorProcess = Process.Start(new ProcessStartInfo(exe, string.Format("-port {0}", port)) { UseShellExecute = false });
            using (var progress = new ProgressDialogForm(this))
            {
                // Shown modelessly so the loop below keeps running; the using block closes it on
                // every exit, including the successful return.
                progress.Show();
                // Stops after 60 attempts, or as soon as the launched process exits.
                for (int step = 1; step <= StartSteps && !_Globals.RennetorProcess.HasExited; step++)
                {
                    // Integer percent: step 1 gives 1, step 30 gives 50, and step 60 gives 100.
                    ProgressBarValue = step * 100 / StartSteps;
                    ProgressChanged?.Invoke(this, EventArgs.Empty);
                    try
                    {
                        _ModelUtil.Connect("localhost", port);
                        _Globals.IsConnected = true;
                        return true;
                    }
                    catch (RallaVik.CsException)
                    {
                        // A failed connect means the server is not answering yet; the next attempt
                        // follows one second later.
                        Thread.Sleep(1000);
                    }
                }
            }
            // Reached when every attempt failed or the process exited; the process stays recorded
            // in the globals.
            return false;
        }

        public void Disconnect()
        {
            // If the helper throws, IsConnected keeps its old value.
            _ModelUtil.Disconnect();
            _Globals.IsConnected = false;
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Shared by both Connect overloads. Only CsException is caught, so any other exception
        /// reaches the caller with IsConnected unchanged.
        /// </summary>
        private bool Connect(Action connect)
        {
            try
            {
                connect();
                _Globals.IsConnected = true;
                return true;
            }
            catch (RallaVik.CsException e)
            {
                using (var dialog = _Builder.CreateDialogService())
                {
                    dialog.ShowErrorDialog(e);
                }
                return false;
            }
        }
    }
}
