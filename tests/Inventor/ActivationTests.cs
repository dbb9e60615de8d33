/*
 * Checks when the link add-in puts its buttons on the host's ribbons, within a session from the
 * shared base class. Buttons lists the internal names of every control on the add-ins tab of a
 * named ribbon. The tests compare those names before and after the first document opens.
 */
using System.Linq;
using Inventor;
using Rennetor.CadInterface;
using Xunit;

namespace Tests.Inventor
{
    public class ActivationTests : InventorSession
    {
        private static string[] Buttons(Application app, string ribbon)
        {
            // Flattens all panels of the add-ins tab into one list of control definition names.
            return app.UserInterfaceManager.Ribbons[ribbon].RibbonTabs["id_AddInsTab"].RibbonPanels.Cast<RibbonPanel>()
                .SelectMany(p => p.CommandControls.Cast<CommandControl>()).Select(c => c.ControlDefinition.InternalName).ToArray();
        }

        [Fact]
        public void TheFirstDocumentAddsTheLinkRibbonBesideTheOneWindowButtons()
        {
            // Before any document opens, the link's part button is absent.
            Assert.DoesNotContain("Rennetor:LiveLink:PartParameters", Buttons(App, "Part"));

            Open("Bracket.ipt");

            // Both lists are sorted, so only the set of buttons counts and not their order.
            Assert.Equal(new[] { "Rennetor:LiveLink:PartParameters", "Rennetor:LiveLink:Applications", "Rennetor:LiveLink:CreateSelection",
                                 "Rennetor:LiveLink:ClearSelections", "Rennetor:LiveLink:PartParameters16",
                                 "Rennetor:OneWindow:Analyze", "Rennetor:OneWindow:Desktop" }.OrderBy(b => b),
                         Buttons(App, "Part").OrderBy(b => b));
            Assert.Contains("Rennetor:LiveLink:AssemblyParameters", Buttons(App, "Assembly"));
            // The add-in's automation object is unwrapped to show that its handler is the
            // session's own Service instance.
            var automation = (AddinWrapper)App.ApplicationAddIns.Cast<ApplicationAddIn>().Single(a => a.DisplayName == InventorHost.Program.LinkName).Automation;
            Assert.Same(Service, automation.Addin.Handler);
        }

        [Fact]
        public void OnlyTheHighestActivatedLinkVersionAddsItsRibbon()
        {
            // A newer link version is registered and activated before the first document opens.
            App.ApplicationAddIns.Register(typeof(NewerLink), "LiveLink for RENNETOR (5.4)").Activate();

            Open("Bracket.ipt");

            Assert.DoesNotContain("Rennetor:LiveLink:PartParameters", Buttons(App, "Part"));
        }

        [System.Runtime.InteropServices.Guid("0D6F2C1A-7E43-4B9C-8F21-3A5E6B7C8D90")]
        private class NewerLink : ApplicationAddInServer
        {
            public void Activate(ApplicationAddInSite site, bool firstTime) { }
            public void Deactivate() { }
            public void ExecuteCommand(int commandID) { }
            public object Automation { get { return null; } }
        }
    }
}
