using System.Diagnostics;
using System.Runtime.InteropServices;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    /// <summary>
    /// The OLE message filter that keeps Excel from showing "server busy" while the add-in waits,
    /// and closing a window of another process.
    /// </summary>
    internal static class NativeMethods
    {
        [DllImport("ole32.dll")]
        internal static extern int CoRegisterMessageFilter(IMessageFilter newFilter, out IMessageFilter oldFilter);

        /// <summary>
        /// Closes the main window of each process of that name whose title starts with the given text.
        /// </summary>
        internal static void CloseWindow(string processName, string windowTitle)
        {
            foreach (var process in Process.GetProcessesByName(processName))
            {
                if (process.MainWindowTitle.StartsWith(windowTitle))
                {
                    process.CloseMainWindow();
                }
            }
        }
    }

    /// <summary>
    /// OLE's IMessageFilter: how COM calls into and out of the add-in are handled while it is busy.
    /// </summary>
    [ComImport, Guid("00000016-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMessageFilter
    {
        [PreserveSig]
        int HandleInComingCall(int dwCallType, System.IntPtr hTaskCaller, int dwTickCount, System.IntPtr lpInterfaceInfo);

        [PreserveSig]
        int RetryRejectedCall(System.IntPtr hTaskCallee, int dwTickCount, int dwRejectType);

        [PreserveSig]
        int MessagePending(System.IntPtr hTaskCallee, int dwTickCount, int dwPendingType);
    }
}
