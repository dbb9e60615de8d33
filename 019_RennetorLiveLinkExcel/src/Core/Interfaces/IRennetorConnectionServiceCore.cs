/*
 * Declares a port check over a start and an end port, a graphics-server test and a server-running
 * test.
 */
using System.Diagnostics;
using System.Threading;

namespace Rennetor.LiveLink.Excel.Core.Interfaces
{
    public interface IRennetorConnectionServiceCore
    {
        int CheckPort(int startPort, int endPort);
        bool IsGraphicsServer();
        bool IsServerRunning(SynchronizationContext syncContext, Process rennetorProcess, IRennetorModels rennetorModels);
    }
}
