/*
 * Sets up the link when Revit starts and tears it down when Revit closes. Startup runs in a fixed
 * order: logger, then paths and localization, then the statics that commands read, then the
 * request service, idling hook, ribbon and dockable panes. Shutdown unhooks idling and closes the
 * service. The one-window command only sets a flag; OnIdling turns that flag into a process start.
 */
namespace RENNETOR.LiveLink.Revit
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Reflection;
    using Autodesk.Revit.UI;
    using Autodesk.Revit.UI.Events;
    using LiveLinkForRevitUtils;
    using LiveLinkForRevitUtils.AssocHandling;
    using Rennetor.LiveLink.ApplicationsLaunching;
    using RENNETOR.LiveLink.Revit.BidirectionalRequests;
    using RENNETOR.LiveLink.Revit.Interfaces;
    using RENNETOR.LiveLink.Revit.UI;
    using RENNETOR.LiveLink.Revit.WPF;
    using RENNETOR.LiveLink.Utils;
    using Localization = RENNETOR.LiveLink.Utils.Localization;

    /// <summary>
    /// The add-in's start, named by its .addin manifest: the logger, paths and texts the commands
    /// use, the request service of the simulation side, the ribbon tab with the link's buttons
    /// (each naming its command and availability class) and the server pane. When Revit is idle it
    /// starts the one-window client that the ribbon asked for.
    /// </summary>
    public class LiveLinkRevitApplication : IExternalApplication
    {
        /// <summary>
        /// Named-pipe address of the local request service, used with ServiceEndPoint when the
        /// service starts.
        /// </summary>
        public const string ServiceAddress = "net.pipe://localhost/com.rennetor.bidirectional.llrvt";
        public const string ServiceEndPoint = "llrvt";
        public const string TabName = "RENNETOR";

        /// <summary>The buttons: name, text key, command class, availability class (empty: always available).</summary>
        public static readonly string[][] Buttons =
        {
            new[] { "SynchronizationSettings", "Synchronization_Settings", "RENNETOR.LiveLink.Revit.UI.ShowSynchronizationWindowExternalCommand", "RENNETOR.LiveLink.Revit.RibbonButtonCommandAvailability" },
            new[] { "RennetorServer", "RENNETOR_Server", "RENNETOR.LiveLink.Revit.UI.ShowRennetorServerViewExternalCommand", "RENNETOR.LiveLink.Revit.RibbonButtonCommandAvailability" },
            new[] { "RunApplication", "Run_application", "RENNETOR.LiveLink.Revit.UI.RunApplicationExternalCommand", "RENNETOR.LiveLink.Revit.RunApplicationButtonCommandAvailability" },
            new[] { "OneWindow", "One_Window", "RENNETOR.LiveLink.Revit.UI.StartOneWindowExternalCommand", "RENNETOR.LiveLink.Revit.RunApplicationButtonCommandAvailability" },
            new[] { "Preferences", "Preferences", "RENNETOR.LiveLink.Revit.UI.ShowPreferencesViewExternalCommand", string.Empty },
            new[] { "Help", "Help", "RENNETOR.LiveLink.Revit.ShowHelpViewExternalCommand", string.Empty },
        };

        /// <summary>
        /// Created in OnStartup and closed in OnShutdown, so shutdown relies on startup having
        /// completed.
        /// </summary>
        private BidirectionalHandler bidirectionalHandler;
        private Logger logger;

        public Result OnStartup(UIControlledApplication application)
        {
            // The logger comes first because the paths, localization and request handler all take
            // it.
            logger = new Logger(Path.Combine(Path.GetTempPath(), "rennetor_livelink_revit.log"));
            var rennetorPaths = new RennetorPaths(logger);
            var localization = new Localization(logger, rennetorPaths);
            Localization.Current = localization;
            // These statics are filled before any ribbon command or availability check can run,
            // because those classes read them.
            AssocHandler.Logger = logger;
            RunApplicationButtonCommandAvailability.Logger = logger;
            RunApplicationButtonCommandAvailability.RennetorPaths = rennetorPaths;
            HelpContents.HelpFolder = Path.Combine(rennetorPaths.DocFolder, "help");

            bidirectionalHandler = new BidirectionalHandler(new BackgroundBidirectionalHandler(logger, new DialogUtils(localization)));
            // Started before the idling hook and the ribbon are set up. OnShutdown closes it.
            bidirectionalHandler.StartBidirectionalService(ServiceAddress, ServiceEndPoint, false,
                localization.Localize("LiveLink_for_RENNETOR_detected_that_another_instance_of_the_CAD_program_could_be_running"));
            // Idling fires repeatedly. OnIdling returns at once unless the one-window flag is set.
            application.Idling += OnIdling;

            IRevitApiProvider revitApiProvider = new RevitApiProvider(application);
            // Logs the product version name, the add-in name and the RENNETOR language matched to
            // Revit's language.
            logger.Log(string.Format("{0} {1}, {2}", revitApiProvider.GetRevitProductVersionName(), revitApiProvider.GetAddInName(),
                revitApiProvider.GetMatchingRennetorLanguage(revitApiProvider.GetCurrentRevitLanguage())));
            CreateRibbon(revitApiProvider, localization);
            revitApiProvider.CreateDockablePanesRegistrator().RegisterDockablePanes(logger);
            return Result.Succeeded;
        }

        public Result OnShutdown(UIControlledApplication application)
        {
            application.Idling -= OnIdling;
            bidirectionalHandler.CloseServiceHost();
            return Result.Succeeded;
        }

        private static void CreateRibbon(IRevitApiProvider revitApiProvider, ILocalization localization)
        {
            revitApiProvider.CreateRibbonTab(TabName);
            var panel = revitApiProvider.CreateRibbonPanel(TabName, "LiveLink");
            panel.Title = localization.Localize("LiveLink");
            // Each button names a command class in this assembly, so the running assembly's path
            // is passed for Revit to load them.
            string assembly = Assembly.GetExecutingAssembly().Location;
            foreach (var button in Buttons)
            {
                // Buttons appear in array order. Only the caption is localized, from its key; the
                // name and class names pass through unchanged.
                panel.AddItem(revitApiProvider.CreatePushButton(button[0], localization.Localize(button[1]), assembly, button[2], button[3]));
            }
        }

        /// <summary>Starts the desktop client once the one-window command asked for it.</summary>
        private void OnIdling(object sender, IdlingEventArgs e)
        {
            if (!RibbonHandler.StartOneWindow)
            {
                return;
            }

            // The flag is cleared first, so a missing client is logged once rather than on every
            // idle tick.
            RibbonHandler.StartOneWindow = false;
            string client = ApplicationsUtil.GetRennetorClientFileName();
            if (!File.Exists(client))
            {
                logger.Log("The RENNETOR client is not installed: " + client);
                return;
            }

            Process.Start(client);
            // Set only after Process.Start returns; a missing client leaves it unchanged.
            RibbonHandler.OneWindowIsStarted = true;
        }
    }
}
