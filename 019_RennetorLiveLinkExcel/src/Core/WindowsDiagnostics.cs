/*
 * Reports the Windows build string from the registry and whether the system and the process are
 * 64-bit.
 */
using System;
using Microsoft.Win32;

namespace Rennetor.LiveLink.Excel.Core
{
    class WindowsDiagnostics : Interfaces.IWindowsDiagnostics
    {
        public string GetWindowsExactBuild()
        {
            const string subKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion";
            const string valueName = "BuildLabEx";
            // GetValue gives null for a missing key and the empty default for a missing value; the
            // as-cast also turns a non-string into null.
            return Registry.GetValue(subKey, valueName, "") as string;
        }
        public bool Is64bit()
        {
            return Environment.Is64BitOperatingSystem;
        }
        /// <summary>
        /// A 32-bit process on a 64-bit system makes this false while Is64bit stays true.
        /// </summary>
        public bool Is64bitLiveLink()
        {
            return Environment.Is64BitProcess;
        }
    }
}
