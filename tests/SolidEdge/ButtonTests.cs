/*
 * Drives the add-in's Parameters button through the shared Solid Edge test session. Clicking it in
 * each environment chooses which parameters the service reports. The button's enabled state is
 * shared by all environments, and a UI refresh restores that state. A parameter list handler can
 * also be handed from one handler to the add-in.
 */
using System.IO;
using Rennetor.SolidEdgeAddIn.CADParameters;
using SolidEdgeHost;
using Xunit;

namespace Tests.SolidEdge
{
    public class ButtonTests : SolidEdgeTestSession
    {
        /// <summary>
        /// Casts the session's connected object to the add-in type to reach its parameter handler
        /// and ribbon.
        /// </summary>
        private Rennetor.SolidEdgeAddIn.SolidEdgeAddIn AddIn
        {
            get { return (Rennetor.SolidEdgeAddIn.SolidEdgeAddIn)Session.Connected; }
        }

        [Fact]
        public void TheParametersButtonOfEachEnvironmentSelectsTheParametersToSend()
        {
            foreach (string environment in new[] { "Part", "DMPart", "Assembly", "SheetMetal", "DMSheetMetal" })
            {
                string warning = "";
                // With no names selected, getParameterInfo returns an empty array and sets a
                // warning key instead of failing.
                AddIn._ParameterHandler.SetSelectedParameterNames(new string[0]);
                Assert.Empty(Service.getParameterInfo(null, ref warning));
                Assert.Equal("No_parameters_have_been_selected", warning);

                var said = new StringWriter();
                // Dialog text shown during the click is collected in said, which must list the
                // three parameters. The service then returns name, unit and value triples, with an
                // empty unit for Count.
                using (Program.AnswerDialogs(said))
                    Session.Button("RennetorParameters", environment).PerformClick();
                Assert.Contains("Length Width Count", said.ToString());
                Assert.Equal(new[] { "Length", "mm", "20", "Width", "mm", "10", "Count", "", "4" }, Service.getParameterInfo(null, ref warning));
            }
        }

        [Fact]
        public void TheEnabledStateActsOnTheButtonOfEachEnvironmentAndARefreshPutsItBack()
        {
            var button = Session.Button("RennetorParameters", "Part");
            button.Enabled = false;
            // A button disabled directly is enabled again by the refresh, so its state comes from
            // the add-in rather than from the button itself.
            button.PerformUpdateUI();
            Assert.True(button.Enabled);

            // Disabling the ribbon's ParametersButton turns off the button in all five
            // environments, and a refresh then overrides a direct re-enable.
            AddIn._RibbonUI.ParametersButton.Enabled = false;
            foreach (string environment in new[] { "Part", "DMPart", "Assembly", "SheetMetal", "DMSheetMetal" })
                Assert.False(Session.Button("RennetorParameters", environment).Enabled);
            button.Enabled = true;
            button.PerformUpdateUI();
            Assert.False(button.Enabled);
        }

        [Fact]
        public void VersionsLoadedSideBySideShareTheActiveParameterList()
        {
            IParameterVersionHandler current = AddIn;
            var handler = new SEParameterHandler(Session.Application);
            handler.SetSelectedParameterNames(new[] { "Width" });
            // After the hand-over the add-in reports the other handler's list, so only Width comes
            // back, and both return the same list handler object.
            current.SetActiveParameterListHandler(handler.GetParameterListHandler());

            string warning = "";
            Assert.Equal(new[] { "Width", "mm", "10" }, Service.getParameterInfo(null, ref warning));
            Assert.Same(handler.GetParameterListHandler(), current.GetParameterListHandler());
        }
    }
}
