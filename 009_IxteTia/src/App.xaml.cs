/*
 * Starts the WPF desktop application and decides how it connects or runs. OnStartup installs
 * exception handlers and an assembly resolver, handles help and version flags, moves JVM options
 * out of the command line, and picks a file to run from the arguments or system properties. It
 * then sets PATH, unpacks resources, builds the DesktopApplication and main window, and either
 * connects as a client or starts Java locally. Most settings pass between steps as SystemUtil
 * properties; for example, parseApplicationUri writes server, port, user, application and
 * reconnect id. UI-thread errors go to ShowErrorDialog, which shows one dialog at a time through a
 * shared ManualResetEvent. In a test run, a background thread waits on TestRunnerWaitHandle and
 * then calls TestCore's RunTests by reflection.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Collections.Generic;
using RallaVik;
using System.Windows;
using System.Windows.Threading;
using IxteTia;
using System.Runtime.InteropServices;
using System.Globalization;
using System.Text.RegularExpressions;
using MineLia;
using IxteTia.Util;
using Application = System.Windows.Application;

using System.Threading;
using System.Linq;


namespace IxteTia
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// JDWP agent options; suspend=y makes the JVM wait for a debugger on port 8000 before it
        /// runs. ParseJVMArguments appends whatever follows "-javadebug" directly to this string,
        /// so "-javadebug,timeout=5" gives "...address=8000,timeout=5".
        /// </summary>
        private const string JVM_BASE_DEBUG_OPTIONS = "-agentlib:jdwp=transport=dt_socket,server=y,suspend=y,address=8000";
        /// <summary>
        /// Filled by ParseJVMArguments and handed to StartJava. It is never cleared here, and the
        /// debug options may be inserted at index 0 just before use.
        /// </summary>
        internal static List<string> jvmArgs = new List<string>();

        /// <summary>
        /// A one-way latch. It is set when an exception whose ExitOnClose is true has been shown;
        /// after that, later dispatcher exceptions are marked handled but get no dialog.
        /// </summary>
        private bool preventUnhandledExceptionErrorDialogs = false;
        /// <summary>
        /// Starts signaled so the first queued error dialog can go ahead. doShowErrorDialog resets
        /// it while a dialog is open and sets it again in finally, so dialogs queued from several
        /// thread-pool items appear in turn.
        /// </summary>
        private static ManualResetEvent errorDialogWaitHandle = new ManualResetEvent(true);
        /// <summary>
        /// Starts unsignaled. The test runner thread blocks on it until something sets it; nothing
        /// in this class does.
        /// </summary>
        public static ManualResetEvent TestRunnerWaitHandle = new ManualResetEvent(false);
        /// <summary>
        /// Null until OnStartup creates it, which is why ShowErrorDialog and Application_Exit check
        /// for null.
        /// </summary>
        public static DesktopApplication DesktopApplication { get; protected set; }
        /// <summary>
        /// Holds the same delegate instance that OnStartup subscribes to the dispatcher event.
        /// </summary>
        public static DispatcherUnhandledExceptionEventHandler DispatcherUnhandledExceptionHandler { get; protected set; }

        /// <summary>
        /// Holds the same delegate instance that OnStartup subscribes to the AppDomain event.
        /// </summary>
        public static UnhandledExceptionEventHandler UnhandledExceptionHandler { get; protected set; }
        /// <summary>
        /// Assigned only in the branch that shows the interactive connect dialog; the other connect
        /// paths use local ConnectWindow instances.
        /// </summary>
        public static ConnectWindow ConnectWindow { get; set; }

        /// <summary>
        /// Shows no splash in cluster mode. Otherwise the image is chosen in this order: the client
        /// image for an application client, the default image when cs.ckl is unset, and the
        /// classkit image in all other cases.
        /// </summary>
        private void ShowSplash()
        {
            if( SystemUtil.GetProperty("cs.cluster") != "on") {
                if( SystemUtil.IsApplicationClient()) {
                    ScreenSplasher.Splash = new SplashScreen("Images/splash_client.bmp");
                }
                else if (SystemUtil.GetProperty("cs.ckl") == null) {
                    ScreenSplasher.Splash = new SplashScreen("Images/splash.bmp");
                }
                else { 
                    ScreenSplasher.Splash = new SplashScreen("Images/splash_classkit.bmp");
                }

                ScreenSplasher.ShowSplash();
            }
        }

        private static System.Reflection.Assembly LoadFromLib(object sender, ResolveEventArgs args)
        {
            var fileName = new System.Reflection.AssemblyName(args.Name).Name + ".dll";
            var file = Path.Combine(SystemUtil.GetLibDir(), fileName);

            if (File.Exists(file))
            {
                return System.Reflection.Assembly.LoadFrom(file);
            }

            return null;
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            // Registered before anything else, so that assemblies needed during the rest of
            // startup can already be resolved from the lib directory.
            AppDomain.CurrentDomain.AssemblyResolve += LoadFromLib;
            DispatcherUnhandledExceptionHandler = AppDispatcherUnhandledException;
            Current.DispatcherUnhandledException += DispatcherUnhandledExceptionHandler;
            UnhandledExceptionHandler = AppUnhandledException;
            AppDomain.CurrentDomain.UnhandledException += UnhandledExceptionHandler;

            base.OnStartup(e);

            // The help and version checks read the raw e.Args, before JVM options are removed.
            // Each shows a modal window and returns before DesktopApplication is created.
            if (e.Args.Contains("-h") || e.Args.Contains("-help") || e.Args.Contains("/h") || e.Args.Contains("/help"))
            {
                DisplayHelp();
                return;
            }

            if (e.Args.Contains("-v") || e.Args.Contains("-version") || e.Args.Contains("/v") || e.Args.Contains("/version"))
            {
                DisplayVersion();
                return;
            }

            // Arguments supplied through ExternalBridge take precedence over the process arguments
            // whenever it returns a non-null array.
            string[] args2 = ExternalBridge.GetCommandLineArgs() != null ? ExternalBridge.GetCommandLineArgs() : e.Args;
            // Strips JVM-directed options into jvmArgs, so that SystemUtil only parses the
            // remaining arguments.
            args2 = ParseJVMArguments(args2);

            string[] args = SystemUtil.ParseCommandLineArguments(args2);

            // Prepends a mode word so the later args.Contains checks take the client path. The
            // application client is tested first, so if both client checks hold, only "appclient"
            // is added.
            if (SystemUtil.IsApplicationClient())
            {
                List<string> argsNew = new List<string>();
                argsNew.Add("appclient");
                argsNew.AddRange( args );
                args = argsNew.ToArray();
            } else if (SystemUtil.IsMphClient()) {
                List<string> argsNew = new List<string>();
                argsNew.Add("mphclient");
                argsNew.AddRange(args);
                args = argsNew.ToArray();
            }

            // If this is an  application client then show the login window
            // i.e. don't show the splash until after login
            if (!SystemUtil.IsApplicationClient() || SystemUtil.GetProperty("cs.connect") == null)
            {
                ShowSplash();
            }
            // handle arguments
            string runFile = null;

            if (args.Length > 1 && args[0]=="application")
            {
                runFile = args[1];
            }
            else
                //cs.open and cs.run are used by ways other than through the cmd line
                if (args.Length == 0 && SystemUtil.GetProperty("cs.run") != null)
            {
                // If file is found - this is equivalent to call with -run
                runFile = SystemUtil.GetProperty("cs.run");
            }
            else if (args.Length == 0 && SystemUtil.GetProperty("cs.open") != null)
            {
                // If file is found and runmode- - this is equivalent to call with -run
                string startMode = ReadModelInfo(SystemUtil.GetProperty("cs.open"), "startMode");
                // Written as "run".Equals so that a null result from ReadModelInfo (missing
                // archive, failed extraction, no attribute) simply fails the test.
                if ("run".Equals(startMode))
                {
                    runFile = SystemUtil.GetProperty("cs.open");
                }
            }


            if (runFile != null)
            {
                // A missing file raises a CsException carrying the path as its "Path" parameter.
                if (!File.Exists(runFile))
                {
                    CsException ex = new CsException("File_does_not_exist");
                    ex.AddParameterPair("Path", runFile);
                    throw ex;
                }
                else
                {
                    // Opening for read and disposing at once checks read permission without
                    // holding the file open. Only UnauthorizedAccessException is translated; other
                    // I/O errors propagate unchanged.
                    try
                    {
                        // See if we have read access to the file. If not we will not be able to start the application.
                        File.Open(runFile, FileMode.Open, FileAccess.Read).Dispose();
                    }
                    catch (UnauthorizedAccessException accessException)
                    {
                        CsException ex = new CsException("Application_cannot_be_started_you_do_not_have_permission_to_run_this_application", accessException);
                        ex.AddParameterPair("Path", runFile);
                        throw ex;
                    }
                    // The chosen file becomes cs.applicationserver, and the three open/edit/run
                    // properties are cleared so only that setting remains for opening a model.
                    SystemUtil.SetProperty("cs.applicationserver", runFile);
                    // clear possible other settings for opening model
                    SystemUtil.ClearProperty("cs.open");
                    SystemUtil.ClearProperty("cs.edit");
                    SystemUtil.ClearProperty("cs.run");
                }
            }

            bool runTest = false;
            // "test" may appear anywhere in the parsed arguments.
            if (args.Contains("test"))
                runTest = true; // No need to call WaitOne if no test run is being requested

            // SetPath must run first: it throws if the platform lib directory is missing, and it
            // extends PATH before native libraries are needed.
            SetPath();
            UnpackResources();

            bool isDevelop = SystemUtil.IsDevelop();
            // In develop mode or a test run, every Test*.dll in the test path is loaded up front.
            if (isDevelop || runTest) {
                    // When running debug assemblies the Test assembly must be preloaded
                    // and its location must be added to the PATH
                    String testPath = SystemUtil.GetTestPath();
                    var testDlls = Directory.GetFiles(testPath, "Test*.dll");
                    foreach (var testDll in testDlls)
                    {
                        var assemblyName = Path.GetFileNameWithoutExtension(testDll);
                        SystemUtil.LoadFrom(testPath, assemblyName);
                    }

            }

            // Sets English as the default culture for localized text.
            FlLocale.SetDefaultCulture(CultureInfo.GetCultureInfo("en"));

            bool useConnectWindow = true;
            // The URI overwrites server, port, user and application properties.
            // useConnectWindow=false then means a silent connect is tried only for servers
            // ConnectWindow already knows.
            if (SystemUtil.GetProperty("cs.applicationuri") != null)
            {
                string applicationUriString = SystemUtil.GetProperty("cs.applicationuri");
                parseApplicationUri(applicationUriString);
                useConnectWindow = false;
            }

            if( SystemUtil.IsApplicationClient() && SystemUtil.GetProperty("cs.connect") != null) {
                ConnectWindow.StartAppSessionProgress(); 
            }

            DesktopApplication = new DesktopApplication();
            // The top-most window from the window manager becomes the window this startup
            // initializes.
            MainWindow currentMainWindow = DesktopApplication.WindowManager.GetTopMostWindow();

            // A view supplied through ExternalBridge means a CAD host is embedding the app. In
            // that case the CAD flag is set, shutdown becomes explicit only, and browser discovery
            // is skipped.
            var mainView = ExternalBridge.PopMainWindowView();
            if (mainView == null)
            {
                mainView = ControlsImpl.MainWindowView.CreateMainWindowView(currentMainWindow, false);
                WebServerManager.InitAvailableBrowsers();
            }
            else
            {
                SystemUtil.IsCadDesktop = true;
                ShutdownMode = ShutdownMode.OnExplicitShutdown;
            }

            // The window gets its view before the renderer is initialized against it.
            currentMainWindow.Init(mainView);
            DesktopApplication.InitRenderer(currentMainWindow);

            if (runTest)
            {
                // Tell the test framework that a testrun is ongoing
                SystemUtil.SetProperties(new List<string> { "cs.testrun", "true" });
            }
            
            // May be null when no server is configured; every branch that connects checks for that
            // first.
            global::Util.CsServerLocator server = global::Util.CsServerLocator.fromSystemProperties();
            string user = SystemUtil.GetProperty("cs.user");
            bool isAutoConnected = false;
            // Client path, tried in this order: a silent connect in a CAD view with a server;
            // otherwise, unless this is a test run of an application client, a console password
            // (cs.connect), default-user login (cs.tlogindefaultuser), or the connect dialog.
            if (args.Contains("client") || args.Contains("mphclient") || args.Contains("appclient"))
            {
                // Automatically attempt to login to the default server if this is a client
                // but add exception to tests too, where we would prefer to close the connect
                // window and do an auto-login instead.

                if(mainView.IsCadWindowView() && server != null) {
                    // In CAD just connect and don't show a ConnectWindow
                    ConnectWindow cw = new ConnectWindow
                        {
                            MainWindow = currentMainWindow,
                        };
                    // Connects with a null password and no dialog. The flag below keeps the test
                    // block from connecting a second time.
                    cw.Connect(server, user, null);
                    ScreenSplasher.CloseSplash();
                    isAutoConnected = true;
                }
                else if(!runTest || !args.Contains("appclient")) {
                    if( SystemUtil.GetProperty("cs.connect") != null)
                    {
                        ConnectWindow connectWindow = null;
                        try
                        {
                            // Always null here, so the ?? below always installs the retry lambda.
                            ConnectWindow.AfterServerBusyHookDelegate afterServerBusyHook = null;

                            // True only when cs.passwd is exactly "nostore", in which case the
                            // Remember box is unchecked before connecting.
                            bool storeCredentials = "nostore" == SystemUtil.GetProperty("cs.passwd");

                            // The password is read from standard input after a localized prompt.
                            // If input is at end, ReadLine gives null, no window is created and no
                            // splash close handler is added here.
                            System.Console.WriteLine(FlLocale.getString("Enter_password"));
                            String passwordHash = System.Console.ReadLine();

                            if (server != null && user != null && passwordHash != null)
                            {
                                connectWindow = new ConnectWindow();
                                connectWindow.MainWindow = currentMainWindow;
                                if (storeCredentials)
                                {
                                    connectWindow.Remember.IsChecked = false;
                                }
                                // The busy hook retries Connect with the same server, user and
                                // password; the lambda captures the local connectWindow variable.
                                connectWindow.AfterServerBusyHookRunnable = afterServerBusyHook ?? (() => connectWindow.Connect(server, user, passwordHash));
                                connectWindow.Connect(server, user, passwordHash);

                                // The window exists only to carry out the connection, so it is
                                // closed as soon as Connect returns.
                                connectWindow.Close();

                                DesktopApplication.GraphicsInitEventHandlers += () =>
                                {
                                    // Do not close the splash screen until we are ready to present
                                    // the GUI, i.e. after the 3D window has initialized, otherwise the Window index
                                    // could shift.
                                    ScreenSplasher.CloseSplash();
                                };
                            }

                        }
                        catch (Exception exception)
                        {
                            // On any failure the splash and the window, if it was created, are
                            // closed, the error is shown, and then all desktop windows are closed.
                            ScreenSplasher.CloseSplash();
                            if (connectWindow != null)
                                connectWindow.Close();

                            ShowErrorDialog(exception);
                            DesktopApplication.CloseAllWindows();
                        }
                    }
                    else if (SystemUtil.GetProperty("cs.tlogindefaultuser") != null) {
                        ConnectWindow connectWindow = null;
                        try {
                            // Connects using the window's initial settings, without showing the
                            // dialog.
                            connectWindow = new ConnectWindow();
                            connectWindow.MainWindow = currentMainWindow;
                            connectWindow.TryConnectWithInitialSettings();
                        } catch( Exception exception ) {
                            ScreenSplasher.CloseSplash();
                            if( connectWindow != null) 
                                connectWindow.Close();

                            ShowErrorDialog(exception);
                            DesktopApplication.CloseAllWindows();
                        }
                    }
                    else
                    {
                        // Assigns the static ConnectWindow property; within this class, the name
                        // ConnectWindow used below refers to this instance.
                        ConnectWindow = new ConnectWindow
                        {
                            WindowStartupLocation = WindowStartupLocation.CenterScreen,
                            MainWindow = currentMainWindow
                        };

                        ConnectWindow.Loaded += ScreenSplasher.CloseHandler; // close only works if the window is loaded

                        // In develop mode with measuring enabled, an application client prints
                        // "<full version name> ready" once the dialog has loaded.
                        if (SystemUtil.IsApplicationClient() && SystemUtil.IsDevelop() && SystemUtil.IsMeasureReady()) {
                            // Appclient start-up, when run in develop mode and not connecting.
                            // Print to stdout which indicates to teasrunner that
                            // the server is up and running. 
                            ConnectWindow.Loaded += (s, rea) => {
                                System.Console.WriteLine(RallaVik.Version.GetFullName() + " ready");
                            };
                        }

                        if (server != null)
                        {
                            // Pre-fills the dialog. If a silent attempt is allowed and succeeds,
                            // OnStartup returns at once, skipping the cluster-exit and test blocks
                            // below.
                            ConnectWindow.SetInitialSettings(server, user, useConnectWindow);
                            if (useConnectWindow || IxteTia.ConnectWindow.IsKnownServer(server))
                            {
                                if (ConnectWindow.TryConnectWithInitialSettings())
                                {
                                    ScreenSplasher.CloseSplash();
                                    return;
                                }
                            }
                        }
                        // Cancelling exits the application. ShowDialog blocks OnStartup until the
                        // dialog closes.
                        ConnectWindow.ExitOnCancel = true;
                        ConnectWindow.ShowDialog();
                    }
                }
            }
            else if( !runTest || server == null) {

                // If this is not a client, or if this is a client to start a test
                // where there is no network server - then load it
                if( "on".Equals( SystemUtil.GetProperty("cs.javadebug") ) ) {
                    // Inserting at index 0 puts the debug agent options before any other JVM
                    // option.
                    jvmArgs.Insert(0, JVM_BASE_DEBUG_OPTIONS );
                }

                // Only the presence of cs.devplugins matters, not its value.
                bool startPluginDevServer = SystemUtil.GetProperty("cs.devplugins") != null;
                currentMainWindow.StartJava(startPluginDevServer, jvmArgs);
                // As after a client's start, the splash goes once the graphics have initialized.
                DesktopApplication.GraphicsInitEventHandlers += ScreenSplasher.CloseSplash;

            }

            // With both cluster properties "on", Java is told to exit and startup ends before any
            // test runner is started.
            if (SystemUtil.GetProperty("cs.cluster") == "on" && SystemUtil.GetProperty("cs.clusterexit") == "on")
            {
                DesktopApplication.ExitJava();
                return;
            }

            if (runTest)
            {                                
                // Connects with null user and password unless the CAD branch already connected.
                if(server != null && !isAutoConnected) {
                    ConnectWindow connectWindow = new ConnectWindow
                    {
                        MainWindow = currentMainWindow
                    };
                    connectWindow.Connect(server, null, null);
                }

                // The wait runs on its own thread so that OnStartup returns and the dispatcher
                // keeps pumping while the test runner waits.
                var startRunner = new ThreadStart(() =>
                {
                    // When the GUI and Java has loaded, click the 'Run test' ribbon tab
                    TestRunnerWaitHandle.WaitOne();

                    StartTestRunner(args);
                });

                new Thread(startRunner) { Name = "TestRunnerThread" }.Start();
            }
        }

        /// <summary>
        /// Sorts each argument, in order, into jvmArgs or the returned array. For example,
        /// ["-Xmx2g","-Dfoo=1","-Dcs.user=a","-javadebug","run"] adds "-Xmx2g", "-Dfoo=1" and the
        /// debug options to jvmArgs and returns ["-Dcs.user=a","run"]. Matching is by prefix, so
        /// "-verbosegc" also goes to the JVM.
        /// </summary>
        private String[] ParseJVMArguments(String[] args)
        {
            List<String> csArgs = new List<String>();
            for (var i = 0; i < args.Length; i++)
            {
                if (args[i].StartsWith("-agentlib") ||
                    args[i].StartsWith("-agentpath") ||
                    args[i].StartsWith("-javaagent") ||
                    args[i].StartsWith("-verbose") ||
                    (args[i].StartsWith("-D") && !args[i].StartsWith("-Dcs.")) ||
                     args[i].StartsWith("-X"))
                {
                    jvmArgs.Add(args[i]);
                }
                else if (args[i].StartsWith("-javadebug"))
                {
                    jvmArgs.Add(JVM_BASE_DEBUG_OPTIONS + args[i].Substring("-javadebug".Length));
                }
                else
                {
                    csArgs.Add(args[i]);
                }
            }
            return csArgs.ToArray();
        }



        /// <summary>
        /// Turns an application URI into system properties. For the secure scheme,
        /// "&lt;scheme&gt;://u@host/srv/app/demo?id=42" sets cs.encryption "true", cs.server
        /// "host/srv/", cs.port "443", cs.user "u", cs.applicationserver "demo" and cs.reconnectid
        /// "42". A relative string only sets the application and the reconnect id.
        /// </summary>
        public static void parseApplicationUri(string applicationUriString)
        {
            Uri applicationUri = new Uri(applicationUriString, UriKind.RelativeOrAbsolute);
            if (applicationUri.IsAbsoluteUri)
            {

                // An absolute URI always has a scheme, so anything other than the two client
                // schemes throws "Malformed_uri".
                if (applicationUri.Scheme == "comsolclient")
                {
                    // Clearing encryption here also makes the default port below "80".
                    SystemUtil.ClearProperty("cs.encryption");
                }
                else if (applicationUri.Scheme == "comsolclients")
                {
                    SystemUtil.SetProperty("cs.encryption", "true");
                }
                else if (!String.IsNullOrEmpty(applicationUri.Scheme))
                {
                    CsException ex = new CsException("Malformed_uri");
                    ex.AddParameterPair("#URI", applicationUri.OriginalString);
                    throw ex;
                }

                if (!String.IsNullOrEmpty(applicationUri.DnsSafeHost))
                {
                    SystemUtil.SetProperty("cs.server", applicationUri.DnsSafeHost);
                    // A scheme the Uri class does not know reports -1 when no port is given, so
                    // the default then comes from the encryption property: 443 if it is set,
                    // otherwise 80.
                    if (applicationUri.Port != -1) // URLs are not required to specify port
                    {
                        SystemUtil.SetProperty("cs.port", applicationUri.Port.ToString());
                    }
                    else
                    {
                        var encryption = SystemUtil.GetProperty("cs.encryption");
                        if (encryption != null)
                            SystemUtil.SetProperty("cs.port", "443");
                        else
                            SystemUtil.SetProperty("cs.port", "80");
                    }
                }

                if (!String.IsNullOrEmpty(applicationUri.UserInfo))
                {
                    SystemUtil.SetProperty("cs.user", applicationUri.UserInfo);
                }



                // Everything before "app/" becomes a suffix of the server, and the last path
                // segment becomes the application. For example, "/rennetor/app/demo" gives server
                // host+"/rennetor" and application "demo".
                Regex appUriPath = new Regex("(.*)app/([^/]*)$");
                // GetComponents(Path) omits the leading slash, so one is added back. With greedy
                // (.*), "/srv/app/demo" gives group 1 "/srv/" and group 2 "demo", and "/app/demo"
                // gives group 1 "/".
                String uriPath = "/" + applicationUri.GetComponents(UriComponents.Path, UriFormat.UriEscaped);
                Match appUriMatch = appUriPath.Match(uriPath);
                if (appUriMatch.Success)
                {

                    // for the "/rennetor/app/application" the server is "/rennetor"
                    // while for the "/app/application" the server is ""
                    string serverSubfolderAppendString = appUriMatch.Groups[1].Value;
                    if (serverSubfolderAppendString == "/")
                        serverSubfolderAppendString = "";

                    // Appends the subfolder to the host set above. The "" default avoids a null
                    // prefix when the URI had no host.
                    SystemUtil.SetProperty("cs.server", SystemUtil.GetProperty("cs.server", "") + serverSubfolderAppendString);
                    SystemUtil.SetProperty("cs.applicationserver", Uri.UnescapeDataString(appUriMatch.Groups[2].Value));
                }

                Regex reconnectIdQuery = new Regex("[?&]id=([^&]+)");
                // Query keeps its leading "?", so "?x=1&id=42" matches with group 1 "42"; "id" has
                // to follow "?" or "&".
                Match reconnectIdMatch = reconnectIdQuery.Match(applicationUri.Query);

                if (reconnectIdMatch.Success)
                {
                    SystemUtil.SetProperty("cs.reconnectid", reconnectIdMatch.Groups[1].Value);
                }
            }
            else
            {
                // Takes the first "app/" segment, up to a slash or "?". For example,
                // "app/demo?id=7" gives "demo", and the next regex takes "7" from group 2.
                Regex appUriMatch = new Regex("app/([^/?]*)");

                Match applicationMatch = appUriMatch.Match(applicationUriString);
                if (applicationMatch.Success)
                {
                    SystemUtil.SetProperty("cs.applicationserver", Uri.UnescapeDataString(applicationMatch.Groups[1].Value));
                }

                Regex reconnectIdQuery = new Regex("\\?(|.*&)id=([^&]+)");
                Match reconnectIdMatch = reconnectIdQuery.Match(applicationUriString);

                if (reconnectIdMatch.Success)
                {
                    SystemUtil.SetProperty("cs.reconnectid", reconnectIdMatch.Groups[2].Value);
                }

            }
        }
        /// <summary>
        /// Uses the parent of the executable's base directory as the root. lib\win64, or
        /// lib\win64_&lt;cs.compiler&gt;, must exist under it, otherwise an exception names the
        /// missing path.
        /// </summary>
        private void SetPath()
        {
            var assemblyLoc = AppDomain.CurrentDomain.BaseDirectory;

            var assemblyDir = new DirectoryInfo(assemblyLoc);

            // the 'default' platform dir
            string platformDir = "win64";
            string rootDir = assemblyDir.Parent.FullName;

            // if we have a "compiler" parameter, this tells us what platform we have to deploy
            var compiler = SystemUtil.GetProperty("cs.compiler");
            if (compiler != null)
                platformDir = "win64_" + compiler;

            // see if the platform directory actually exists
            var libLoc = rootDir + "\\lib\\" + platformDir;
            var libDir = new DirectoryInfo(libLoc);
            if (!libDir.Exists)
                throw new Exception("Could not find library directory for '" + platformDir + "' in " + libLoc);
                
            var env = Environment.GetEnvironmentVariable("Path");
            var magickLoc = rootDir+"\\ext\\graphicsmagick\\win64";
            // These directories are prepended, so they are searched before the existing PATH
            // entries. The change applies to this process only.
            var newEnv = magickLoc + ";"
                                   + libLoc + ";"
                                   + rootDir + "\\bin\\win64";
    
            env = newEnv + ";" + env;
            Environment.SetEnvironmentVariable("Path", env,EnvironmentVariableTarget.Process);
    
            // All three GraphicsMagick module and configuration paths point to the same bundled
            // directory.
            Environment.SetEnvironmentVariable("MAGICK_FILTER_MODULE_PATH",magickLoc);
            Environment.SetEnvironmentVariable("MAGICK_CODER_MODULE_PATH",magickLoc);
            Environment.SetEnvironmentVariable("MAGICK_CONFIGURE_PATH",magickLoc);
        }

        /// <summary>
        /// Extracts icons, keyboard shortcut files and the documentation format file from plugin
        /// archives. Any non-zero return code throws a CsException that includes the code.
        /// </summary>
        private void UnpackResources()
        {
            // Controls.dll makes references to resources supplied in plugin
            // com.rennetor.resources_1.0.0.jar. Some icons are found in 
            //
            //    release/win64/plugins/com.rennetor.resources_1.0.0.jar
            //
            // If we execute as
            // 
            //    release/win64_emulator/model_builder.exe
            //
            // the archive is looked up two levels further up.
         
            string jarPath = SystemUtil.GetCsRoot();
            // Only the emulator GUI without a local plugins directory falls back to two levels up.
            if(SystemUtil.GetProperty("cs.gui", "").Equals("comemulator") &&
               !Directory.Exists(jarPath+"/plugins")) {
                 jarPath = SystemUtil.GetCsRoot() + "/../..";   // win64_emulator/../.. -> ~/release
            }
            string r = jarPath 
                         + "/plugins/com.rennetor.resources_1.0.0.jar";
            
            string dest = SystemUtil.GetIconsRoot();
            // Both icons and overrideicons entries are extracted into the icons root.
            int rc = ResourceUnpacker.CopyFromArchive(r, dest, 
                                        new string[] { "icons", "overrideicons" },
                                        7);
            if(rc != 0) throw new CsException("Error when unpacking resources. Error code: "+rc);
            
            // Also unpack keyboard shortcuts .properties file
            dest = SystemUtil.GetResourcesRoot();
            // dest now points to the resources root, and the docformat extraction below reuses it.
            rc = ResourceUnpacker.CopyFromArchive(r, dest, "keys",0);            
            
            if(rc != 0) throw new CsException("Error when unpacking resources. Error code: "+rc);            
            
             // Unpack docformat.xml, which is required to create documentation
            r = jarPath 
                         + "/plugins/com.rennetor.report_1.0.0.jar";
            rc = ResourceUnpacker.CopyFromArchive(r, dest, "doc/docformat.xml",0);
           
            if(rc != 0) throw new CsException("Error when unpacking resources. Error code: "+rc);            
        }

        /// <summary>
        /// Marking the exception handled keeps the application running. Progress indicators are
        /// stopped before any dialog is shown.
        /// </summary>
        private void AppDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            e.Handled = true;

            IxteTia.Util.InitializationProgressHandler.INSTANCE.Stop();
            SeparateThreadProgressHandler.StopProgress();

            if (e.Exception is COMException)
            {
                var comExc = e.Exception as COMException;
                // Dropped without a dialog when the HRESULT equals the code the existing comment
                // attributes to remote clipboard use.
                if (comExc != null && comExc.ErrorCode == unchecked((int)0x800401D0)) // Will always occur when trying to use Clipboardrelated operations remotely.
                        return;
            }

            if (e.Exception is Win32Exception && e.Exception.StackTrace != null)
            {
                // Splitting on '\n' puts the top stack frame first. A Win32Exception whose top
                // frame is GetParent is ignored.
                string[] stackLines = e.Exception.StackTrace.Split(new char[] { '\n' });
                if (stackLines.Length > 0 && stackLines[0].Contains("MS.Win32.UnsafeNativeMethods.GetParent(HandleRef hWnd)"))
                    return;
            }

            if (!preventUnhandledExceptionErrorDialogs)
            {
                // Sets the latch before showing the dialog, so this exception is still shown but
                // later ones are not.
                if (e.Exception is CsException && ((CsException)e.Exception).ExitOnClose)
                {
                    preventUnhandledExceptionErrorDialogs = true;
                }
                ShowErrorDialog(e.Exception);
            }
        }

        private void AppUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // Only logs. This event runs for exceptions outside the dispatcher, which it cannot
            // mark handled, including the timeout thrown on the test runner thread.
            Rennetor.Logging.Logger.Log("Unhandled exception, " + e.ExceptionObject.ToString());
        }

        /// <summary>
        /// Shows an error dialog with the specified exception information, also closes the splasher if it is still open.
        /// </summary>
        /// <param name="exception"></param>
        public static void ShowErrorDialog(Exception exception)
        {
            // Returns before the dialog is visible when a main view exists, because display is
            // then queued to the thread pool. Without a view, the dialog is shown modally on the
            // calling thread.
            ErrorDialog window = new ErrorDialog(exception);
            MainWindow mainWindow = null;

            if (DesktopApplication != null)
            {
                // Re-enables keyboard shortcuts on every window, so a failure that happened while
                // the GUI was blocked does not leave it blocked.
                foreach (MainWindow w in DesktopApplication.WindowManager)
                {
                    // Unblock the GUI
                    w.BlockKeyboardShortcuts = false;
                }

                mainWindow = DesktopApplication.WindowManager.GetTopMostWindow();
                window.MainWindow = mainWindow;
            }

            // The dialog is owned by the main view's owner window only when that owner is visible;
            // otherwise it is centered on screen.
            if (mainWindow != null && mainWindow.MainView != null && mainWindow.MainView.GetOwner().IsVisible)
            {
                window.Owner = mainWindow.MainView.GetOwner();

            }
            else
            {
                window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }

            if (mainWindow != null && mainWindow.MainView != null)
            {
                ThreadPool.QueueUserWorkItem((_) => doShowErrorDialog(mainWindow, window));
            }
            else
            {
                window.ShowDialog();
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread. Invoke is synchronous, so the handle stays reset until the
        /// dialog is closed, and the next queued dialog waits until then.
        /// </summary>
        private static void doShowErrorDialog(MainWindow mainWindow, ErrorDialog window)
        {
            errorDialogWaitHandle.WaitOne();
            try
            {
                errorDialogWaitHandle.Reset();
                // Use invoke
                Dispatcher dp = mainWindow.MainView.GetDispatcher();
                dp.Invoke(() =>
                {
                    mainWindow.MainView.ShowDialog(window);
                    // After the dialog closes, focus goes back to the current dialog view if there
                    // is one, otherwise to the main view.
                    String nextDialogTag = mainWindow.DialogViewManager.GetCurrentDialogViewTag();
                    if (nextDialogTag != null)
                    {
                        // Activate the current dialog
                        mainWindow.DialogViewManager.Windows[nextDialogTag].Activate();
                    }
                    else
                    {
                        //The main window needs to be set as focused again since we will otherwise not be able to perform
                        //keyboard shortcut's again, as a result of window.ShowDialog()
                        mainWindow.MainView.Activate();
                    }
                });
            }
            finally
            {
                errorDialogWaitHandle.Set();
            }

        }

        /// <summary>
        /// Polls the first window every 100 ms, for at most 300000 ms (3000 polls), until it is
        /// unblocked, and throws if it is still blocked. It then creates TestCore.TestRunner and
        /// calls RunTests(args, true).
        /// </summary>
        private void StartTestRunner(string[] args)
        {
            // Give the gui and java subsystem time to be ready

            var maxNrMs = 300000; // 5 minutes
            var refreshMs = 100;
            var nrTimeouts = 0;
            // Only the first window the window manager enumerates is checked.
            var windows = DesktopApplication.WindowManager.GetEnumerator();
            windows.MoveNext();
            var window = windows.Current;

            // First wait until the GUI is unblocked
            while (window.IsBlocked() && nrTimeouts < maxNrMs)
            {
                System.Threading.Thread.Sleep(refreshMs);
                nrTimeouts += refreshMs;
            }
            if (nrTimeouts >= maxNrMs && window.IsBlocked())
            {
                throw new Exception("Timeout waiting for GUI to unblock");
            }

            var assembly = SystemUtil.LoadFrom(SystemUtil.GetTestPath(), "TestCore");
            var type = assembly.GetType("TestCore.TestRunner");
            var testRunner = Activator.CreateInstance(type);

            var info = type.GetMethod("RunTests");
            try
            {
                info.Invoke(testRunner, new object[] { args, true });
            }
            catch (System.Reflection.TargetInvocationException e)
            {
                Rennetor.Logging.Logger.Log(e.StackTrace);

                // If you don't call exit explicitly the application will nog be closed
                // But some of the subprocesses will live on and need to be closed with e.g. taskkill
                Environment.Exit(1);
            }


        }

        /// <summary>
        /// Shows help modally; OnStartup returns right after it.
        /// </summary>
        private void DisplayHelp()
        {
            ShowHelpWindow window = new ShowHelpWindow();
            window.ShowDialog();
        }

        /// <summary>
        /// Shows version information modally; OnStartup returns right after it.
        /// </summary>
        private void DisplayVersion()
        {
            ShowVersionWindow window = new ShowVersionWindow();
            window.ShowDialog();
        }

        private void Application_Exit(object sender, ExitEventArgs e)
        {
            // Null-conditional because an early return for help or version leaves
            // DesktopApplication unset.
            DesktopApplication?.ExitJava();
        }

        /// <summary>
        /// Extracts modelinfo.xml from the archive into the temp directory and returns the
        /// requested attribute of the first modelInfo element. It returns null if the archive is
        /// missing, extraction fails, the XML can't be read, or the element or attribute is absent.
        /// </summary>
        private string ReadModelInfo(string clientMphFile, string attribute)
        {
            string searchForFile = "modelinfo.xml";
            FileInfo archive = new FileInfo(clientMphFile);
            if (!archive.Exists)
            {
                return null;
            }
            FileInfo dest = new FileInfo(SystemUtil.GetTempDir() + Path.DirectorySeparatorChar + searchForFile);
            string answer = null;
            int rc = ResourceUnpacker.CopyFromArchive(archive.FullName, SystemUtil.GetTempDir(), searchForFile, 0, true);
            if (rc == 0)
            { // we successfully extracted the file
                try
                {
                    // XmlReader.Create is given a file URI built from the extracted file's full
                    // path.
                    Uri u = new Uri(dest.FullName, UriKind.Absolute);

                    using (var reader = System.Xml.XmlReader.Create(u.ToString()))
                    {

                        while (reader.Read())
                        {
                            // Returns at the first modelInfo element; any later ones are not read.
                            if (reader.NodeType == System.Xml.XmlNodeType.Element && reader.Name == "modelInfo")
                            {
                                int i = reader.AttributeCount;
                                answer = reader.GetAttribute(attribute);
                                return answer;
                            }
                        }

                    }
                }
                catch (Exception)
                {
                    // Failed to load and extract file
                }
            }
            return answer;
        }
    }
}
