/*
 * Each test gets a fresh RevitSession, disposed after the test, whose host has already started the
 * add-in. Tests drive commands through the host by name and read back its result text, such as
 * Succeeded, Failed or a message starting "not available".
 */
using System.Linq;
using Autodesk.Revit.DB;
using RENNETOR.LiveLink.Revit;
using RENNETOR.LiveLink.Revit.UI;
using Xunit;

namespace Tests.Revit
{
    /// <summary>The add-in's start and its commands, run by the example's host as Revit runs them.</summary>
    public class AddInTests : System.IDisposable
    {
        private readonly RevitSession session = new RevitSession();

        public void Dispose() => session.Dispose();

        [Fact]
        public void StartUpOpensTheRequestServiceAndTheRibbonTab()
        {
            // After start-up the host holds exactly one tab, named TabName, and one panel. The
            // request service also answers, giving ft as the geometry unit for 0.
            Assert.Equal(new[] { LiveLinkRevitApplication.TabName }, session.Host.Controlled.Tabs);
            Assert.Single(session.Host.Controlled.Panels);
            Assert.Equal("ft", BidirectionalBaseHandler.Bidirectionalhandler.getGeomUnit(0));
        }

        [Fact]
        public void ButtonsNeedAnActiveDocument()
        {
            var ui = session.Host.UI;
            // While the session's document is open, both availability checks pass. After the host
            // runs nodocument, the ribbon check fails and the command is refused.
            Assert.True(new RibbonButtonCommandAvailability().IsCommandAvailable(ui, new CategorySet()));
            Assert.True(new RunApplicationButtonCommandAvailability().IsCommandAvailable(ui, new CategorySet()));
            session.Host.Run("nodocument");
            Assert.False(new RibbonButtonCommandAvailability().IsCommandAvailable(ui, new CategorySet()));
            Assert.StartsWith("not available", session.Host.RunCommand("StartOneWindowExternalCommand"));
        }

        [Fact]
        public void StartOneWindowIsActedOnWhenRevitIdles()
        {
            // The flag is static, so it is reset here so that an earlier test cannot decide the
            // outcome.
            RibbonHandler.OneWindowIsStarted = false;
            Assert.Equal("Succeeded", session.Host.RunCommand("StartOneWindowExternalCommand"));
            // The host idled after the command: the add-in took the request; no client is installed.
            Assert.False(RibbonHandler.StartOneWindow);
            Assert.False(RibbonHandler.OneWindowIsStarted);
        }

        [Fact]
        public void RunApplicationAsksForTheApplicationOfTheInstalledProduct()
        {
            bool asked = false;
            // The script is handed each form that opens. It returns false for any other form; on
            // Run Application it clicks Cancel and returns true.
            Tests.ApplicationsLaunching.Ui.Script(form =>
            {
                if (form.Text != "Run Application") return false;
                form.Controls.OfType<System.Windows.Forms.Button>().Single(b => b.Text == "Cancel").PerformClick();
                return asked = true;
            });
            // Cancelling the dialog still ends the command with Succeeded.
            Assert.Equal("Succeeded", session.Host.RunCommand("RunApplicationExternalCommand"));
            Assert.True(asked);
        }

        [Fact]
        public void HelpFailsWithoutItsPage()
        {
            // The help page is not installed, so the command reports Failed.
            Assert.Equal("Failed", session.Host.RunCommand("ShowHelpViewExternalCommand"));
        }
    }
}
