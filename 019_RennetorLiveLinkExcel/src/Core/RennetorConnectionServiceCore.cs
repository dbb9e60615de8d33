using System.Diagnostics;
using System.Net.NetworkInformation;
using System.Threading;
using COM = Microsoft.Office.Interop.Excel;
using VelteLix.Engine;
using Rennetor.LiveLink.Excel.Core.Interfaces;

namespace Rennetor.LiveLink.Excel.Core
{
    /// <summary>
    /// Has the necessary methods w/o dependencies which are needed to Check, if a Rennetor server is possibly running.
    /// </summary>
    public class RennetorConnectionServiceCore : IRennetorConnectionServiceCore
    {
        #region Public methods

        /// <summary>
        /// Method to find the first port in a range which has no active TCP listener.
        /// </summary>
        /// <param name="startport">From which port onwards should the connection be checked.</param>
        /// <param name="endport">After which port it should be stopped.</param>
        /// <returns>If there's any free port, this method will return it, otherwise -1.</returns>
        public virtual int CheckPort(int startport, int endport)
        {
            // The listener list is taken once, before the loop. A port that starts listening later
            // can still be returned.
            var ipglobalproperties = IPGlobalProperties.GetIPGlobalProperties();
            var tcpconnectioninformationlist = ipglobalproperties.GetActiveTcpListeners();
            // Both bounds are inclusive. For example, startport 5000 and endport 5002 checks ports
            // 5000, 5001 and 5002. If startport is greater than endport, the loop does not run and
            // the method returns -1.
            for (var i = startport; i <= endport; i++)
            {
                var porttaken = true;
                foreach (var tcpconnectioninformation in tcpconnectioninformationlist)
                {
                    // The match uses only the port number, so a listener on any local address
                    // marks the port as in use.
                    if (tcpconnectioninformation.Port == i)
                    {
                        porttaken = false;
                        break;
                    }
                }
                // This is true only when no active listener uses port i, so the first such port in
                // the range is returned.
                if (porttaken)
                {
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        public bool IsGraphicsServer()
        {
            return APIEngine.IsGraphicsServer();
        }
        /// <summary>
        /// Checks if the server is running (only if it's the same side-running) by two checks:
        /// 1.) Check if the server process has exited, in which case it is disposed
        /// 2.) Check if there's any current model
        /// </summary>
        /// <returns>Bool, which says if the server is running or not.
        /// </returns>
        public virtual bool IsServerRunning(SynchronizationContext syncContext, Process rennetorProcess, IRennetorModels rennetorModels)
        {
            if (rennetorProcess != null)
            {
                // Send runs each step synchronously on the context's thread. syncContext must be
                // non-null whenever a process is passed in.
                syncContext.Send(x => rennetorProcess.Refresh(), null);
                var exited = false;
                // HasExited reads cached process state, which is why Refresh runs first.
                syncContext.Send(x => exited = rennetorProcess.HasExited, null);

                if (exited)
                {
                    // Once the process has exited, it is disposed here. The caller must not use
                    // that Process object afterwards.
                    syncContext.Send(x => rennetorProcess.Dispose(), null);
                    syncContext.Send(x => rennetorProcess = null, null);
                    return false;
                }

                // A process that is still alive counts as running only when a current model
                // exists. rennetorModels must be non-null whenever a process is passed in.
                if (rennetorModels.GetCurrentModel() != null)
                {
                    return true;
                }
            }

            // With no process, this method always returns false.
            return false;
        }

        #endregion
    }
}
