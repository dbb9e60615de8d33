/*
 * Keeps a loopback port busy with a listener. It checks that the search for an available port
 * skips that port, and that waiting on a port where something already listens returns quickly.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using RallaVik;
using Xunit;

namespace Tests.RallaVik
{
    public class ServerLaunchUtilTests
    {
        [Fact]
        public void BusyPortIsSkippedAndAListeningPortIsWaitedFor()
        {
            // Port 0 lets the system pick a free port, so the test does not depend on any fixed
            // number.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                int busy = ((IPEndPoint)listener.LocalEndpoint).Port;
                int free = ServerLaunchUtil.GetNextAvailablePortNumber(busy);
                // The port found must lie above the busy one and less than a thousand past it.
                Assert.True(free > busy && free < busy + 1000);

                var watch = Stopwatch.StartNew();
                ServerLaunchUtil.WaitForPort(busy);
                // The listener is still accepting on busy, so WaitForPort should return in under
                // 900 ms.
                Assert.True(watch.ElapsedMilliseconds < 900);
            }
            finally
            {
                listener.Stop();
            }
        }
    }
}
