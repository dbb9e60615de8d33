using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Windows.Forms.Integration;
using System.Threading;
using Rennetor.LiveLink.ApplicationsLaunching.Interfaces;
using Rennetor.LiveLink.ApplicationsLaunching.Views.RennetorServer;
using RallaVik;

namespace Rennetor.LiveLink.ApplicationsLaunching
{
    public class ApplicationsUtil
    {
        private const string RennetorApplicationsTitleResource = "RENNETOR_Server";

        /// <summary>
        /// Static, so each new ApplicationsUtil replaces the override for every instance and for
        /// the static GetRennetorClientFileName.
        /// </summary>
        private static string RennetorRootOverride;
        /// <summary>
        /// Process-wide; once set, Builder.CreateLocalization returns this instance instead of a
        /// new Localization.
        /// </summary>
        internal static ILocalization OverrideForLocalization = null;

        public Action OnConnectHelpButtonClicked { get; set; }

        public void SetOverrideForLocalization(ILocalization overrideForLocalization)
        {
            OverrideForLocalization = overrideForLocalization;
        }

        IBuilder _builder = new Builder();

        /// <param name="rennetorRootOverride">
        /// Overrides rennetor root directory used to find correct comsolserver
        /// and other executables. If null is passed or no value, uses 
        /// the rennetor root directory from the installed version of RENNETOR.
        ///
        /// eg. "C:\Program Files\RENNETOR\RENNETOR54\"
        /// </param>
        public ApplicationsUtil(string rennetorRootOverride = null)
        {
            RennetorRootOverride = rennetorRootOverride;
        }

        /// <summary>
        /// Get the display string for the Applications Library title
        /// </summary>
        /// <returns>The localized title string</returns>
        public string GetApplicationsLibraryTitle()
        {
            var loc = _builder.CreateLocalization();
            return loc.LocalizeAndCapitalize(RennetorApplicationsTitleResource);
        }

        /// <summary>
        /// Determines if RENNETOR Multiphysics is installed under the given root directory
        /// by checking if the file 'bin\win64\rennetor.exe' exists there.
        /// </summary>
        /// <returns>Returns true if that file exists</returns>
        public static bool IsRennetorMultiphysicsInstalled(string rennetorRoot)
        {
            // The same relative path is used to launch the file in RunMphApplication, so the check
            // and the launch always agree.
            string rennetorExecPath = Path.Combine(rennetorRoot, @"bin\win64\rennetor.exe");
            return File.Exists(rennetorExecPath);
        }

        /// <summary>
        /// Run an application file. Brings up a file open dialog
        /// to allow selecting an .mph or .mphapp file, which is then
        /// run with rennetor.exe. Shows an error dialog if RENNETOR
        /// Multiphysics is not installed.
        /// </summary>
        /// <param name="rennetorRoot">
        /// Root rennetor directory
        /// eg. "C:\Program Files\RENNETOR5.3" 
        /// </param>
        public static void RunMphApplication(string rennetorRoot, IWin32Window dialogOwner = null)
        {
            Builder builder = new Builder();
            var loc = builder.CreateLocalization();
            var ds = builder.CreateDialogService();

            // Checked before the file dialog so the user is not asked to pick a file that could
            // not be run.
            if (!ApplicationsUtil.IsRennetorMultiphysicsInstalled(rennetorRoot))
            {
                if (dialogOwner != null)
                {
                    ds.DialogOwner = dialogOwner;
                }

                ds.CreateRennetorErrorDialog("RENNETOR Multiphysics Failed to Launch",
                    "If RENNETOR Multiphysics is already installed but not opening please contact your system administrator.");
                return;
            }

            var filename = string.Empty;
            if (dialogOwner != null)
            {
                filename = ds.ShowRunApplicationsDialog(loc, dialogOwner);
            }
            else
            {
                filename = ds.ShowRunApplicationsDialog(loc);
            }

            // Covers a cancelled dialog, which yields an empty string, and a file removed after
            // selection.
            if (string.IsNullOrWhiteSpace(filename) || !File.Exists(filename))
            {
                return;
            }

            ProcessStartInfo startInfo = new ProcessStartInfo();
            // The file name is quoted so paths with spaces reach the executable as one argument,
            // e.g. -run "C:\My Models\a.mph".
            startInfo.Arguments = string.Format(@" -run ""{0}""", filename);
            startInfo.FileName = Path.Combine(rennetorRoot, @"bin\win64\rennetor.exe");
            // The working directory is set to the executable's own folder so it starts as if
            // launched from there.
            startInfo.WorkingDirectory = Path.Combine(rennetorRoot, @"bin\win64");
            startInfo.UseShellExecute = false;
            Process.Start(startInfo);
        }

        /// <summary>
        /// Wraps the WPF control in an ElementHost docked to fill a WinForms Panel so it can be
        /// placed in WinForms layouts.
        /// </summary>
        private static ApplicationViewPanelHosted CreateApplicationViewPanelHosted(RennetorServerControl browserControl)
        {
            var applicationsViewElementHost = new ElementHost();

            Panel p = new Panel();

            // embed the WPF control in the Panel
            // and resize it to fit
            applicationsViewElementHost = new ElementHost();
            applicationsViewElementHost.Child = browserControl;
            // Forces the host handle to exist before the control is docked and added to the panel.
            applicationsViewElementHost.CreateControl();
            applicationsViewElementHost.Dock = DockStyle.Fill;
            applicationsViewElementHost.Margin = new Padding(0);

            p.Controls.Add(applicationsViewElementHost);
            p.Dock = DockStyle.Fill;

            return new ApplicationViewPanelHosted(applicationsViewElementHost, browserControl, p);
        }

        public static string GetRennetorClientFileName()
        {
            try
            {
                // Any exception here is only traced, and the lookup then falls through to the
                // root-based path below.
                using (var rennetorClientClassKey = Registry.ClassesRoot.OpenSubKey(@"comsolclient\shell\open\command"))
                {
                    if (rennetorClientClassKey != null)
                    {
                        var command = rennetorClientClassKey.GetValue("") as string;
                        // The test is upper-cased so any casing of the registered command matches.
                        if (command.ToUpper().Contains("COMSOLCLIENT.EXE"))
                        {
                            // Skips the leading quote of the command; the length is the index plus
                            // 15, so the result ends at the last character of "comsolclient.exe",
                            // whose length is 16. E.g. "\"C:\a\comsolclient.exe\" %1" gives
                            // C:\a\comsolclient.exe.
                            var path = command.Substring(1, command.IndexOf("comsolclient.exe", StringComparison.OrdinalIgnoreCase) + 15);
                            if (File.Exists(path))
                            {
                                return path;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex);
            }

            // this local override as often used in our tests for developers
            // it allows the user to specify a specific location of the RENNETOR 
            // root directory which can contain a location different to the 
            // registry value.
            if (!string.IsNullOrWhiteSpace(RennetorRootOverride))
            {
                // This fallback path is returned without checking that the file exists.
                return Path.Combine(RennetorRootOverride, @"bin\win64\comsolclient.exe"); 
            }
            else
            {
                return Path.Combine(SystemUtil.GetCsRoot(), @"bin\win64\comsolclient.exe");    
            }
        }

        /// <summary>
        /// Execute shows the connect dialog; BrowserControl can be null, and in that case the panel
        /// wraps a null child.
        /// </summary>
        public ApplicationViewPanelHosted ConnectToServerPanelEmbedded(bool addToolbar)
        {
            // setup connect command
            var cmd = new UICommands.ModelConnect(_builder, new ApplicationsLaunchingSettings());
            cmd.Execute();

            var browserControl = cmd.BrowserControl;
            if (addToolbar && browserControl != null)
            {
                browserControl.AddToolbar();
            }

            return CreateApplicationViewPanelHosted(browserControl);
        }

        public System.Windows.Controls.UserControl ConnectToServerBrowserEmbedded(bool addToolbar)
        {
            // setup connect command
            var cmd = new UICommands.ModelConnect(_builder, new ApplicationsLaunchingSettings());
            cmd.Execute();

            var browserControl = cmd.BrowserControl;
            if (addToolbar && browserControl != null)
            {
                browserControl.AddToolbar();
            }

            return browserControl;
        }

        public void ConnectToServerBrowserExternWindow(bool addToolbar, bool startNewThread = true, IWin32Window owner = null)
        {
            // Set on the UI thread and polled by the waiting task; it is also set in finally so
            // the wait ends even when connecting throws.
            var dialogFinished = false;
            var connectAndShowWindow = new Action(() =>
            {
                // setup connect command
                var cmd = new UICommands.ModelConnect(_builder, new ApplicationsLaunchingSettings());
                if (owner != null)
                {
                    cmd.DialogOwner = owner;
                }

                cmd.OnConnectHelpButtonClicked = OnConnectHelpButtonClicked;

                cmd.Execute();
                // Set right after the connect dialog closes and before the browser window opens,
                // so the caller is released while the window stays up.
                dialogFinished = true;
                var browserControl = cmd.BrowserControl;
                if (browserControl == null)
                {
                    return;
                }

                if (addToolbar) 
                {
                    browserControl.AddToolbar();
                }

                var panelHost = CreateApplicationViewPanelHosted(browserControl);

                // dock in a form and run
                Form form = new Form
                {
                    Text = GetApplicationsLibraryTitle(),
                    Controls = { panelHost.Panel },
                    Size = new System.Drawing.Size(800, 940),
                    Icon = System.Drawing.Icon.FromHandle(Properties.Resources.rennetor_server.GetHicon()),
                };

                // Runs a message loop on this thread until the form closes; when startNewThread is
                // false this blocks the caller for the window's whole lifetime.
                Application.Run(form);
            });

            if (startNewThread)
            {
                ThreadStart threadStarter = new ThreadStart(() =>
                {
                    try
                    {
                        connectAndShowWindow();
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine(ex);
                    }
                    finally
                    {
                        dialogFinished = true;
                    }
                });

                var thread = new Thread(threadStarter);
                // WinForms and WPF controls need a single-threaded apartment.
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();

                // setup a blocking task, such that this function will block until the connect
                // dialog has finished to make this routine called from eg. a python or matlab script modal.
                var action = new Action(() =>
                {
                    while (!dialogFinished)
                    {
                        // Polls every 10 ms; an exception in connectAndShowWindow is only traced,
                        // and the wait still ends.
                        Task.Delay(10).Wait();
                    }
                });
                var task = new Task(action, TaskCreationOptions.LongRunning);
                task.Start();
                task.Wait();
            }
            else
            {
                connectAndShowWindow();
            }
        }
    }

    /// <summary>
    /// Holds the panel, its ElementHost and the WPF control together so callers can reach each
    /// layer.
    /// </summary>
    public class ApplicationViewPanelHosted
    {
        private readonly Panel _panel;
        private readonly ElementHost _applicationsViewElementHost;
        private readonly RennetorServerControl _wpfBrowserControl;

        public Panel Panel { get { return _panel; } }
        public ElementHost ApplicationsViewElementHost { get { return _applicationsViewElementHost; } }
        public RennetorServerControl WpfBrowserControl { get { return _wpfBrowserControl; } }

        public ApplicationViewPanelHosted(ElementHost applicationsViewElementHost, RennetorServerControl browserControl, Panel panel)
        {
            _panel = panel;
            _wpfBrowserControl = browserControl;
            _applicationsViewElementHost = applicationsViewElementHost;
        }
    }
}
