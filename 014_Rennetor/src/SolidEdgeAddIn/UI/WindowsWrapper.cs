/*
 * Wraps a raw window handle as an IWin32Window, the owner type WinForms dialogs accept.
 */
using System;
using System.Windows.Forms;


namespace SolidEdgeAddIn.UI
{
    class WindowsWrapper : IWin32Window
    {
        private IntPtr _hwnd;
        public WindowsWrapper(IntPtr handle)
        {
            _hwnd = handle;
        }

        public IntPtr Handle
        {
            get { return _hwnd; }
        }
    }
}
