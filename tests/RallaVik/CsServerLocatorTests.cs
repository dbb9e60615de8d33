/*
 * Checks how CsServerLocator turns a server text, a port and an encryption flag into addresses,
 * and how it builds them from the process-wide properties that SystemUtil sets. The property tests
 * clear every name they set in finally, because the properties outlive a test and would change
 * what later tests read.
 */
using System;
using RallaVik;
using Util;
using Xunit;

namespace Tests.RallaVik
{
    public class CsServerLocatorTests
    {
        [Fact]
        public void BuildsTheWebsocketAddressFromTheServerText()
        {
            // The text after the host becomes a path in front of webbridge/websocket, and the port
            // goes into the address. With encryption the scheme becomes wss and the expected
            // address has no port.
            Assert.Equal(new Uri("ws://srv:2036/app/webbridge/websocket"), CsServerLocator.of("srv/app", 2036, false).getWebsocketUri());
            Assert.Equal(new Uri("wss://srv/webbridge/websocket"), CsServerLocator.of("srv", 443, true).getWebsocketUri());
            Assert.Equal("srv:2036/app", CsServerLocator.of("srv/app", 2036, false).getStatusBarText());
        }

        [Fact]
        public void ReadsTheSystemProperties()
        {
            try
            {
                SystemUtil.SetProperty("cs.host", "old");
                SystemUtil.SetProperty("cs.server", "srv");
                // cs.server alone is not enough, so the result is null and not a locator with some
                // default port.
                Assert.Null(CsServerLocator.fromSystemProperties());

                SystemUtil.SetProperty("cs.port", "2037");
                SystemUtil.SetProperty("cs.encryption", "false");
                var locator = CsServerLocator.fromSystemProperties();
                // The host comes from cs.server. The cs.host value "old" set above is not used.
                Assert.Equal("srv", locator.getHost());
                Assert.Equal(new Uri("https://srv:2037/"), locator.getHttpBaseUri());
            }
            finally
            {
                foreach (var name in new[] { "cs.host", "cs.server", "cs.port", "cs.encryption" })
                    SystemUtil.ClearProperty(name);
            }
        }

        [Fact]
        public void MalformedAddressesAreRefused()
        {
            Assert.Throws<ArgumentNullException>(() => CsServerLocator.of(null, 2036, false));
            // A server text with a space is accepted by of and only fails when the websocket
            // address is built.
            Assert.Throws<UriFormatException>(() => CsServerLocator.of("my server", 2036, false).getWebsocketUri());
            try
            {
                SystemUtil.SetProperty("cs.server", "srv");
                SystemUtil.SetProperty("cs.port", "20x6");
                // A port that is not a number throws FormatException; it is not treated as
                // missing.
                Assert.Throws<FormatException>(() => CsServerLocator.fromSystemProperties());
            }
            finally
            {
                SystemUtil.ClearProperty("cs.server");
                SystemUtil.ClearProperty("cs.port");
            }
        }
    }
}
