/*
 * Checks how the Solid Edge add-in connects and disconnects. It covers the objects and command
 * bars it exposes, the locale taken from the installation language, and the notice when a second
 * instance connects while the first is still connected. It also covers connection errors that go
 * to the debug file, the COM registration keys, and the release of COM references on disconnect.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using RallaVik;
using Rennetor.CadInterface;
using Rennetor.SolidEdgeAddIn.Util;
using SEInstallDataLib;
using SolidEdgeFramework;
using SolidEdgeHost;
using Xunit;

namespace Tests.SolidEdge
{
    public class ConnectionTests : SolidEdgeTestSession
    {
        [Fact]
        public void ConnectingExposesTheAddInAndAddsTheParametersButtonToEveryEnvironment()
        {
            Assert.Same(Session.Connected, Session.AddIn.Object);
            Assert.Equal(2, Session.AddIn.GuiVersion);
            Assert.NotNull(Service);
            Assert.Equal(new[] { "Part", "DMPart", "Assembly", "SheetMetal", "DMSheetMetal" },
                         Session.AddIn.CommandBars.Select(b => b.Environment));
            Assert.All(Session.Buttons, b =>
            {
                Assert.Equal("RennetorParameters", b.Tag);
                Assert.True(b.Enabled && b.Visible);
                // Every button's face image must be a file that exists.
                Assert.True(File.Exists(b.Face));
            });
        }

        [Fact]
        public void TheLocaleFollowsTheInstallationsLanguage()
        {
            // The shared session is disconnected first so the new session can connect;
            // installation language 1031 must give the de_DE locale.
            Session.Disconnect();
            SEInstallDataClass.LanguageID = 1031;
            var german = new SolidEdgeSession(Folder);
            try
            {
                Assert.Equal("de_DE", FlLocale.getLocale());
            }
            finally
            {
                // Restores language 1033 and its culture so later tests do not run with a German
                // locale.
                german.Disconnect();
                SEInstallDataClass.LanguageID = 1033;
                LocalizationHelper.SetLocale(System.Globalization.CultureInfo.GetCultureInfo(1033));
            }
        }

        [Fact]
        public void ASecondInstanceFindsTheAddressTakenAndSaysSoUntilTheFirstDisconnects()
        {
            var said = new StringWriter();
            SolidEdgeSession second;
            // While the first session is still connected, a second one shows the notice about
            // another running instance, collected in said.
            using (Program.AnswerDialogs(said))
                second = new SolidEdgeSession(Folder);
            second.Disconnect();
            Assert.Contains(LocalizationHelper.Localize("LiveLink_for_RENNETOR_detected_that_another_instance_of_the_CAD_program_could_be_running"),
                            said.ToString());

            // Once the first session has disconnected, a new session connects without showing
            // anything.
            Session.Disconnect();
            said = new StringWriter();
            using (Program.AnswerDialogs(said))
                new SolidEdgeSession(Folder).Disconnect();
            Assert.Equal("", said.ToString());
        }

        [Fact]
        public void AFailedConnectionIsWrittenToTheDebugFileInsteadOfThrown()
        {
            // Deleting the debug file first means any text found there came from this connection.
            File.Delete(DebugMsgOutputer.DebugFile);
            var addIn = (ISolidEdgeAddIn)Activator.CreateInstance(SolidEdgeSession.AddInType);
            // A plain object in place of the application makes the connection fail; the test goes
            // on because the InvalidCastException is written to the debug file rather than thrown.
            addIn.OnConnection(new object(), SeConnectMode.seConnectByUser, new AddInClass().AsComObject());
            Assert.Contains("InvalidCastException", File.ReadAllText(DebugMsgOutputer.DebugFile));
            addIn.OnDisconnection(SeDisconnectMode.seDisconnectByUser);
        }

        [Fact]
        public void RegistrationWritesTheKeysThatMakeSolidEdgeLoadTheAddInAndUnregistrationRemovesThem()
        {
            string clsid = "CLSID\\{" + SolidEdgeSession.AddInType.GUID + "}";
            // Registration writes the add-in's CLSID key: AutoConnect set to 1, the display name
            // under 409 and Summary, an implemented category and three environment categories.
            SolidEdgeSession.Register(true);
            using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(clsid))
            {
                Assert.Equal(1, key.GetValue("AutoConnect"));
                Assert.Equal("LiveLink for RENNETOR (5.3)", key.GetValue("409"));
                Assert.Equal("LiveLink for RENNETOR (5.3)", key.OpenSubKey("Summary").GetValue("409"));
                Assert.NotNull(key.OpenSubKey("Implemented Categories\\{26B1D2D1-2B03-11d2-B589-080036E8B802}"));
                Assert.Equal(3, key.OpenSubKey("Environment Categories").SubKeyCount);
            }
            // Unregistering removes the whole CLSID key, not just its values.
            SolidEdgeSession.Register(false);
            Assert.Null(Registry.ClassesRoot.OpenSubKey(clsid));
        }

        [Fact]
        public void DisconnectingReleasesTheApplicationAndAddInObjectsOnce()
        {
            // Counts taken before disconnecting; each must drop afterwards.
            int application = ComReferences(Session.Application), addIn = ComReferences(Session.AddIn);
            Session.Disconnect();
            Assert.True(ComReferences(Session.Application) < application);
            Assert.True(ComReferences(Session.AddIn) < addIn);
            // The references are cleared: a second disconnection releases nothing.
            application = ComReferences(Session.Application);
            Session.Disconnect();
            Assert.Equal(application, ComReferences(Session.Application));
        }

        /// <summary>The references the COM side holds on the object.</summary>
        private static int ComReferences(object target)
        {
            // GetIUnknownForObject adds one reference and Release removes it and returns the count
            // left, so the result is the count as it was before the call, with no net change.
            return Marshal.Release(Marshal.GetIUnknownForObject(target));
        }
    }
}
