/*
 * Reports the exact Windows build and whether the system and LiveLink are 64-bit.
 */
namespace Rennetor.LiveLink.Excel.Core.Interfaces {
    public interface IWindowsDiagnostics {
        string GetWindowsExactBuild();
        bool Is64bit();
        bool Is64bitLiveLink();
    }
}
