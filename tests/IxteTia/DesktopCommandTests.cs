using System;
using System.Linq;
using IxteTia;
using IxteTia.Bridge;
using Newtonsoft.Json.Linq;
using RallaVik;
using Rennetor.Command;
using Rennetor.Communication;
using Rennetor.NData;
using Tests.Communication;
using Util;
using Xunit;

namespace Tests.IxteTia
{
    /// <summary>
    /// The desktop's commands that no main window carries (those that do need the WPF window, which
    /// Mono can't load), sent through the transport to the server stand-in, which writes each one
    /// out as "COMMAND type channel parameters".
    /// </summary>
    public class DesktopCommandTests : SignedInDesktop
    {
        [Fact]
        public void ARendererMessageGoesOnItsChannelWithItsDataInChunksOfAMegabyte()
        {
            var command = new RendererMessageCommand(new RendererMessage(12, new byte[2000001], false, 3));
            manager.RunAndWait(command);

            Assert.Equal(new[] { "NOT_BLOCKING_RENDERER_MESSAGE", "NONBLOCKING_REVERSED", "{\"MessageType\":12}" }, Received());
            // The transport has read the chunks to the end; they can be read again from the start.
            Assert.Equal(new[] { 1000000, 1000000, 1, 0 }, Enumerable.Range(0, 4).Select(i => command.GetAttachmentBlock("Bytes", 65536).Length));
        }

        [Fact]
        public void AfterTheLicenceServerIsBackTheSessionResumesOnTheImportantChannel()
        {
            manager.Run(new ResumeLicenseConnReestCommand(manager.SessionToken));

            Assert.Equal(new[] { "ResumeLicenseConnReestCommand", "CLIENT_IMPORTANT", "{\"Session\":\"" + manager.SessionToken + "\"}" }, Received());
        }

        [Fact]
        public void AnAbortedReconnectHandsBackTheLicencesTheDesktopHeld()
        {
            var info = new NDisconnectInfo { Licenses = new[] { "RENNETOR", "HEAT" }, BlockedLicenses = new[] { "CFD" }, NoTestLicenses = new string[0] };
            manager.RunAndWait(new AbortedConnectCommand(info));

            string[] received = Received();
            Assert.Equal("AbortedConnect", received[0]);
            Assert.True(JToken.DeepEquals(JObject.Parse("{'Licenses':['RENNETOR','HEAT'],'BlockedLicenses':['CFD'],'NoTestLicenses':[]}"), JObject.Parse(received[2])));
        }

        [Fact]
        public void AnXFilesTestMethodGetsItsArgumentsAsText()
        {
            manager.RunAndWait(new RunTestMethodCommand("Plots", "compare", true, new object[] { new[] { new[] { 4, 7 } }, new[] { double.NaN, double.NegativeInfinity, 2 }, 5 }));

            string[] received = Received();
            Assert.Equal(new[] { "RUN_TEST_METHOD", "BLOCKING" }, received.Take(2));
            Assert.True(JToken.DeepEquals(JObject.Parse("{'TestClass':'Plots','TestMethod':'compare','ArgumentCount':3,'ArgumentType_0':'Int32[][]','ArgumentValue_0':['2 4 7'],"
                + "'ArgumentType_1':'Double[]','ArgumentValue_1':['NaN','-Infinity','2'],'ArgumentType_2':'Int32','ArgumentValue_2':'5'}"), JObject.Parse(received[2])));
        }
    }
}
