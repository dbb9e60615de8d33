/*
 * Opens the applications library's external server-browser window with this add-in's localisation
 * and help. The constructor resolves the install path, creates ApplicationsUtil for it and
 * installs a LocalizationOverrider, so the library's texts come from the add-in's resolver.
 * Execute attaches the help handler and then opens the window.
 */
using System.Diagnostics;

using Rennetor.LiveLink.ApplicationsLaunching;
using Rennetor.LiveLink.Excel.Core.Interfaces;
using System.Windows.Forms;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    public class ModelRennetorServer : ICommand
    {
        private ApplicationsUtil _ApplicationsUtil;

        public IRennetorPathResolver _RennetorPathResolver { get; set; }

        public ModelRennetorServer(IRibbonServiceBuilder builder)
        {
            Debug.Assert(builder != null, "builder is null.");

            var localizationOverrider = new LocalizationOverrider(builder);

            _RennetorPathResolver = builder.CreateRennetorPathResolver();

            _ApplicationsUtil = new ApplicationsUtil(_RennetorPathResolver.GetRennetorPath());

            _ApplicationsUtil.SetOverrideForLocalization(localizationOverrider);
        }

        public void Execute()
        {
            // The handler is assigned before the window opens, so its help button reaches the
            // ribbon's help.
            _ApplicationsUtil.OnConnectHelpButtonClicked = OnHelpButtonClicked;
            _ApplicationsUtil.ConnectToServerBrowserExternWindow(false, true, (IWin32Window)null);
        }

        private void OnHelpButtonClicked()
        {
            Globals.ThisAddIn.LiveLinkRibbon.ShowHelp("");
        }
    }
}
