using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using Rennetor.LiveLink.Excel.Ribbon;

namespace ExcelAddIn1.Dialogs
{
    /// <summary>
    /// Window whose title bar can show the "?" help button, which opens the help topic given at
    /// construction.
    /// </summary>
    public class HelpBaseWindow : Window
    {

        // Win32 constants for manipulating window's styles.
        const int WM_SYSCOMMAND = 0x0112;
        const int GWL_STYLE = -16;
        const int GWL_EXSTYLE = -20;
        const uint WS_EX_CONTEXTHELP = 0x00000400;
        const uint WS_MINIMIZEBOX = 0x00020000;
        const uint WS_MAXIMIZEBOX = 0x00010000;

        // Win32 constants for P/Invoke SetWindowPos.
        const int SWP_NOSIZE = 0x0001;
        const int SWP_NOMOVE = 0x0002;
        const int SWP_NOZORDER = 0x0004;
        const int SWP_FRAMECHANGED = 0x0020;

        // Win32 enumeration of standard window commands.
        const int SC_CONTEXTHELP = 0xF180;
        private readonly string _TopicMarker;

        // P/Invoke declarations.
        [DllImport("user32.dll", EntryPoint = "GetWindowLong")]
        static extern uint GetWindowLong(IntPtr handle, int index);

        [DllImport("user32.dll", EntryPoint = "SetWindowLong")]
        static extern int SetWindowLong(IntPtr handle, int index, uint style);

        [DllImport("user32.dll", EntryPoint = "SetWindowPos")]
        static extern int SetWindowPos(
            IntPtr handle,
            IntPtr insertAfterHandle,
            int x,
            int y,
            int width,
            int height,
            uint flags);

        /// <summary>
        /// This constructor sets the tool window style but leaves the topic marker null, so this
        /// window gets no help button.
        /// </summary>
        public HelpBaseWindow()
        {
            WindowStyle = WindowStyle.ToolWindow;
        }

        public HelpBaseWindow(string topicMarker)
        {
            _TopicMarker = topicMarker;
        }



        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);

            // Without a topic marker the window keeps its normal buttons and no hook is added, so
            // the help button never appears.
            if (string.IsNullOrWhiteSpace(_TopicMarker))
            {
                return;
            }

            // The handle exists only from OnSourceInitialized on, which is why the style changes
            // are made here.
            IntPtr handle = new WindowInteropHelper(this).Handle;

            // Read the window's style bits.
            uint windowStyle = GetWindowLong(handle, GWL_STYLE);

            // Remove the maximize/minimize bits.
            windowStyle &= ~(WS_MAXIMIZEBOX | WS_MINIMIZEBOX);

            // Set the new window style.
            SetWindowLong(handle, GWL_STYLE, windowStyle);

            // Read the extended window style bits.
            uint exStyle = GetWindowLong(handle, GWL_EXSTYLE);

            // Add the context help bit.
            exStyle |= WS_EX_CONTEXTHELP;

            // Set the new extended style.
            SetWindowLong(handle, GWL_EXSTYLE, exStyle);

            // Force the window to recalculate its non-client area.
            SetWindowPos(
                handle,
                IntPtr.Zero,
                0,
                0,
                0,
                0,
                SWP_NOSIZE | SWP_NOMOVE | SWP_NOZORDER | SWP_FRAMECHANGED);

            // Add a message hook into the Windows event loop.
            HwndSource source = (HwndSource)PresentationSource.FromVisual(this);
            source.AddHook(HelpButtonHook);

        }

        /// <summary>
        /// Runs for every message sent to this window. It takes only the help command and leaves
        /// every other message to default handling.
        /// </summary>
        IntPtr HelpButtonHook(
            IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == WM_SYSCOMMAND)
            {

                // The wParam is one of the standard window commands.
                // Here we only care if it is the context help command.
                int command = wParam.ToInt32() & 0xfff0;

                if (command == SC_CONTEXTHELP)
                {
                    ShowHelp(_TopicMarker);
                    // Marking the command handled stops default processing, so the cursor does not
                    // switch to the "?" pointer mode.
                    handled = true;
                }
            }

            return IntPtr.Zero;
        }

        void ShowHelp(string topicMarker)
        {
            Globals.ThisAddIn.LiveLinkRibbon.ShowHelp(topicMarker);
        }
    }
}
