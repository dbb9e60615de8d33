using System;
using System.Linq;
using System.Net;
using System.Threading;
using System.Net.NetworkInformation;

namespace RallaVik {
    public class ServerLaunchUtil {
        /// <summary>
        /// Looks for a free port in start..start+999. It returns -1 if all are taken, since First
        /// throws, or if querying the listeners fails.
        /// </summary>
        public static int GetNextAvailablePortNumber(int start) {
            int port = start;
            var availablePortNumbers = Enumerable.Range(port, 1000);

            try {
                // To obtain a list of active TCP connections:
                IPGlobalProperties properties = IPGlobalProperties.GetIPGlobalProperties();
                var usedPortNumbers =
                                    from endPoint in properties.GetActiveTcpListeners()
                                           where endPoint.Port >= port && endPoint.Port <= port + 1000
                                           select endPoint.Port;

                return port = availablePortNumbers.Except(usedPortNumbers).First();
            } catch(Exception) {
                return -1;
            }
        }

        /// <summary>
        /// Waits for a port to respond.
        /// Useful when launching the server in order to avoid race conditions resulting in
        /// a spurious server exit, when e.g. another application is using the port.
        /// </summary>
        /// <param name="port">the port to wait for</param>
        public static void WaitForPort(int port) {
            // Polls about once a second, 10 times, so it waits up to roughly 10 seconds. It
            // returns silently whether or not the port appears, so callers cannot tell the two
            // outcomes apart.
            int maxPoll = 10;
            try {
                IPGlobalProperties properties = IPGlobalProperties.GetIPGlobalProperties();
                for(int poll = 0; poll < maxPoll; poll++) {
                    IPEndPoint[] endPoints = properties.GetActiveTcpListeners();
                    foreach(IPEndPoint endPoint in endPoints) {
                        if(endPoint.Port == port) {
                            return;
                        }
                    }
                    // Not found - sleep and continue
                    Thread.Sleep(1000);
                }
            } catch(Exception) {
                return;
            }
        }
    }
}
