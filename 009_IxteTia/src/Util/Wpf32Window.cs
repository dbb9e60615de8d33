using System;
using System.Windows;
using System.Windows.Interop;

namespace IxteTia.Util
{
    // A wrapper around the native IWin32Window interface
    // so that the WPF window can be used by Windows.Forms windows
    public class Wpf32Window : System.Windows.Forms.IWin32Window
    {
        public IntPtr Handle {get; private set;}
        public Wpf32Window(Window wpfWindow)
        {
            // The handle is Zero until the WPF window has been shown or otherwise given a native
            // handle.
            Handle = new System.Windows.Interop.WindowInteropHelper(wpfWindow).Handle;
        }
    }
}
