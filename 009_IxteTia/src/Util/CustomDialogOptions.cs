/*
 * Relabels and widens the Yes, No and Cancel buttons of standard Win32 dialog boxes created on the
 * calling thread. BeginHook installs a per-thread WH_CALLWNDPROCRET hook. When a window of dialog
 * class #32770 finishes WM_INITDIALOG, MessageBoxHookProc enumerates its children, and
 * EnumeWndProc gives each button its caption from Yes, No or Cancel. It then measures that caption
 * and moves and resizes the button using CalculatePos. Callers set the three captions, call
 * BeginHook, show the dialog, and then call EndHook, which removes the hook and clears the
 * captions.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using RallaVik;

namespace IxteTia.Util
{
    class CustomDialogOptions
    {
        /// <summary>
        /// Hook type whose procedure runs after a window procedure has handled a message, so
        /// WM_INITDIALOG is seen once the dialog's controls exist.
        /// </summary>
        private const int WH_CALLWNDPROCRET = 12;

        private const Int32 WM_DESTROY = 0x0002;
        private const int WM_INITDIALOG = 0x0110;
        private const int WM_TIMER = 0x0113;
        private const int WM_USER = 0x0400;
        private const int DM_GETDEFID = WM_USER + 0;

        /// <summary>
        /// Standard dialog control IDs of the Cancel, Yes and No buttons, matched against
        /// GetDlgCtrlID.
        /// </summary>
        private const int BTN_Cancel = 2;
        private const int BTN_Yes = 6;
        private const int BTN_No = 7;

        private const uint SWP_NOZORDER = 0x0004;

        private delegate IntPtr WinHookProc(int nCode, IntPtr wParam, IntPtr lParam);
        /// <summary>
        /// Held in a static field so the delegate passed to SetWindowsHookEx stays reachable, and
        /// is not collected, while the native hook calls it.
        /// </summary>
        private static WinHookProc hookProc = new WinHookProc(MessageBoxHookProc);

        private delegate bool EnumChildProc(IntPtr hWnd, IntPtr lParam);
        private static EnumChildProc enumProc = new EnumChildProc(EnumeWndProc);
        /// <summary>
        /// Screen DPI divided by 96, read once on the first measurement; -1 marks it as not yet
        /// read.
        /// </summary>
        private static double ratioDpiX = -1;

        [DllImport("user32.dll", SetLastError = true)]
        internal static extern bool MoveWindow(IntPtr hWnd, int X, int Y, int nWidth, int
            nHeight, bool bRepaint);

        [DllImport("user32.dll")]
        private static extern bool UpdateWindow(IntPtr hWnd);

        [DllImportAttribute("user32.dll", EntryPoint = "GetParent", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern IntPtr GetParent(IntPtr hWnd);
        
        [DllImport("user32.dll")]
        private static extern bool ScreenToClient(IntPtr hWnd, ref POINT lpPoint);
        
        /// <summary>
        /// Laid out like the native POINT for ScreenToClient. The implicit conversions let it stand
        /// in for System.Drawing.Point.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct POINT
        {
            public int X;
            public int Y;

            public POINT(int x, int y)
            {
                this.X = x;
                this.Y = y;
            }

            public static implicit operator System.Drawing.Point(POINT p)
            {
                return new System.Drawing.Point(p.X, p.Y);
            }

            public static implicit operator POINT(System.Drawing.Point p)
            {
                return new POINT(p.X, p.Y);
            }
        }

        /// <summary>
        /// Declared with System.Drawing.Rectangle, whose four ints line up with the native RECT.
        /// After the call, X and Y hold left and top, but Width and Height hold the right and
        /// bottom screen coordinates, not a size.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern Int64 GetWindowRect(IntPtr hWnd, ref System.Drawing.Rectangle lpRect); 

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, Int32 X, Int32 Y, Int32 cx, Int32 cy, uint uFlags);

        [DllImport("user32.dll")]
        private static extern IntPtr SendMessage(
           IntPtr hWnd,
           int Msg,
           IntPtr wParam,
           IntPtr lParam);

        [DllImport("user32.dll")]
        private static extern IntPtr SetWindowsHookEx(int idHook, WinHookProc lpfn,
            IntPtr hInstance, int threadId);

        [DllImport("user32.dll")]
        private static extern int UnhookWindowsHookEx(IntPtr idHook);

        [DllImport("user32.dll")]
        private static extern IntPtr CallNextHookEx(IntPtr idHook, int nCode, IntPtr
            wParam, IntPtr lParam);

        /// <summary>
        /// Sequential fields in the native order, so Marshal.PtrToStructure can read the hook's
        /// lParam.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct CWPRETSTRUCT
        {
            public IntPtr lResult;
            public IntPtr lParam;
            public IntPtr wParam;
            public uint message;
            public IntPtr hwnd;
        };

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern int GetWindowTextLength(IntPtr hWnd);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern int GetWindowText(IntPtr hWnd, StringBuilder text, int
            maxLength);

        [DllImport("user32.dll")]
        private static extern int EndDialog(IntPtr hDlg, IntPtr nResult);

        [DllImport("user32.dll")]
        private static extern bool EnumChildWindows(IntPtr hWndParent, EnumChildProc
            lpEnumFunc, IntPtr lParam);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern int GetClassName(IntPtr hWnd, StringBuilder lpClassName, int nMaxCount);

        [DllImport("user32.dll")]
        private static extern int GetDlgCtrlID(IntPtr hwndCtl);

        [DllImport("user32.dll")]
        private static extern IntPtr GetDlgItem(IntPtr hDlg, int nIDDlgItem);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern bool SetWindowText(IntPtr hWnd, string lpString);

        /// <summary>
        /// Per-thread hook handle; zero means no hook is installed on this thread.
        /// </summary>
        [ThreadStatic]
        private static IntPtr hHook = IntPtr.Zero;
        /// <summary>
        /// Number of buttons relabelled by EnumeWndProc during the current dialog's enumeration.
        /// MessageBoxHookProc reads it afterwards.
        /// </summary>
        [ThreadStatic]
        private static int nButton = 0;

        /// <summary>
        /// Captions for the Yes, No and Cancel buttons. They must be set before the dialog
        /// initializes, because the hook reads them at WM_INITDIALOG. EndHook resets them to empty.
        /// </summary>
        public static string Yes = "";
        public static string No = "";
        public static string Cancel = "";

        public static void BeginHook()
        {
            // A second BeginHook on the same thread without EndHook throws. The hook covers only
            // the calling thread, given by native thread ID with no module handle.
            if (hHook != IntPtr.Zero)
                throw new NotSupportedException("Hook has been launched, end it up first!");
            hHook = SetWindowsHookEx(WH_CALLWNDPROCRET, hookProc, IntPtr.Zero,
                AppDomain.GetCurrentThreadId());
        }

        public static void EndHook()
        {
            // Safe to call with no hook installed; the captions are cleared either way.
            if (hHook != IntPtr.Zero)
            {
                UnhookWindowsHookEx(hHook);
                hHook = IntPtr.Zero;
            }
            ReInit();
        }

        private static void ReInit()
        {
            Yes = "";
            No = "";
            Cancel = "";
        }

        private static IntPtr MessageBoxHookProc(int nCode, IntPtr wParam, IntPtr lParam)
        {
            // Negative codes are passed on untouched, as the hook chain requires.
            if (nCode < 0)
            {
                return CallNextHookEx(hHook, nCode, wParam, lParam);
            }
            // For this hook type, lParam points to a CWPRETSTRUCT describing the message just
            // handled.
            CWPRETSTRUCT msg = (CWPRETSTRUCT)Marshal.PtrToStructure(lParam,
                        typeof(CWPRETSTRUCT));
            IntPtr hook = hHook; 
            // is this the initializing of a dialog box?
            if (msg.message == WM_INITDIALOG)
            {
                // Is this a message box or not?
                StringBuilder sClassName = new StringBuilder(10);
                GetClassName(msg.hwnd, sClassName, sClassName.Capacity);
                // #32770 is the system class name for dialog boxes, which message boxes use. The
                // 10-character buffer holds both it and Button.
                if (sClassName.ToString() == "#32770")
                {
                    // Reset before each enumeration so the count reflects only this dialog's
                    // buttons.
                    nButton = 0;
                    EnumChildWindows(msg.hwnd, enumProc, IntPtr.Zero);    
                    // When exactly one button was relabelled, the control with the Cancel ID is
                    // also given the Yes caption.
                    if (nButton == 1)
                    {
                        // Get the instance of the button and display the correct caption for it
                        IntPtr hButton = GetDlgItem(msg.hwnd, BTN_Cancel);
                        if (hButton != IntPtr.Zero)
                        {
                            SetWindowText(hButton, Yes);
                        }
                    }
                }
            }
            // The message is passed on in every case, so later hooks in the chain still run.
            return CallNextHookEx(hook, nCode, wParam, lParam);
        }

        /// <summary>
        /// Called once per child window. Returning true keeps the enumeration going, so non-buttons
        /// and buttons with other IDs are skipped without ending it.
        /// </summary>
        private static bool EnumeWndProc(IntPtr hWnd, IntPtr lParam)
        {
            StringBuilder sClassName = new StringBuilder(10);
            GetClassName(hWnd, sClassName, sClassName.Capacity);
            if (sClassName.ToString() == "Button")
            {
                string text = "";
                int ctlId = GetDlgCtrlID(hWnd);
                switch (ctlId)
                {
                    case BTN_Cancel:
                        text = Cancel;
                        break;
                    case BTN_Yes:
                        text = Yes;
                        break;
                    case BTN_No:
                        text = No;
                        break;
                    default:
                        return true;
                }

                SetWindowText(hWnd, text);

                System.Drawing.Rectangle srcRect = new System.Drawing.Rectangle();
                GetWindowRect(hWnd, ref srcRect);

                int ltX = srcRect.Left;
                int ltY = srcRect.Top;
                // Because of the RECT layout, wndWidth and wndHeight are the right and bottom
                // edges. That makes rbPos the bottom-right corner and defaultWidth the button's
                // current pixel width; for example, left 300 and right 375 give 75.
                int wndWidth = srcRect.Width;
                int wndHeight = srcRect.Height;
                POINT ltPos = new POINT(ltX, ltY);
                POINT rbPos = new POINT(wndWidth, wndHeight);
                int defaultWidth = rbPos.X - ltPos.X;
                // Both corners are converted into the parent dialog's client coordinates, which
                // MoveWindow expects for a child window.
                ScreenToClient(GetParent(hWnd), ref ltPos);
                ScreenToClient(GetParent(hWnd), ref rbPos);
                int textWidth = CalculateTextWidth(text);
                // A button only ever grows; a caption narrower than the current width keeps that
                // width.
                textWidth = (textWidth > defaultWidth) ? textWidth : defaultWidth;
                POINT ltPosSrc = CalculatePos(ctlId,
                    defaultWidth, textWidth, ltPos, rbPos);
                // The height is the converted bottom minus top, so only position and width change.
                MoveWindow(hWnd, ltPosSrc.X, ltPosSrc.Y, textWidth,
                    rbPos.Y - ltPos.Y, true);
                nButton++;
            }
            return true;
        }

        /// <summary>
        /// Returns the new top-left corner. Because buttons only grow, each one is shifted left to
        /// absorb the extra widths.
        /// </summary>
        private static POINT CalculatePos(int ctlId, int defaultWidth, int textLength,
            POINT lt, POINT rb)
        {
            // On Windows XP use the old layout organization
            bool isXP = SystemUtil.IsWindowsXP;
            // On XP the combined extra width of all three captions is split so the row stays
            // centred. With extras of Yes 10, No 20 and Cancel 30, half the total is 30: Yes moves
            // left 30, No moves 30-10=20, and Cancel moves 30-10-20=0.
            if (isXP)
            {
                if (ctlId == BTN_Yes)
                {
                    int offsetTotal = GetOffset(No, defaultWidth);
                    offsetTotal += GetOffset(Cancel, defaultWidth);
                    offsetTotal += GetOffset(Yes, defaultWidth);
                    return new POINT(lt.X - (offsetTotal / 2), lt.Y);
                }
                else if (ctlId == BTN_No)
                {
                    int offsetTotal = GetOffset(Yes, defaultWidth) + 
                                    GetOffset(No, defaultWidth) + 
                                    GetOffset(Cancel, defaultWidth);
                    offsetTotal /= 2;
                    offsetTotal -= GetOffset(Yes, defaultWidth);
                    return new POINT(lt.X - offsetTotal, lt.Y);
                }
                else if (ctlId == BTN_Cancel)
                {
                    int offsetTotal = GetOffset(Yes, defaultWidth) +
                                    GetOffset(No, defaultWidth) +
                                    GetOffset(Cancel, defaultWidth);
                    offsetTotal /= 2;
                    offsetTotal -= GetOffset(Yes, defaultWidth);
                    offsetTotal -= GetOffset(No, defaultWidth);
                    return new POINT(lt.X - offsetTotal, lt.Y);
                } 
                else 
                {
                    return lt;
                }
            }

            // Else the system is Vista or later. New adjustment
            if (ctlId == BTN_Cancel)
            {
                // On later systems the right edge stays put. Cancel moves left by its own growth,
                // No by Cancel's growth plus its own, and Yes by the growth of both others plus
                // its own. With a width of 75, Cancel measured at 91 and No at 100, Cancel moves
                // left 16 and No moves 16+25=41.
                int offset = textLength - defaultWidth;
                return new POINT(lt.X - offset, lt.Y);
            }
            else if (ctlId == BTN_No)
            {
                int offsetTotal = GetOffset(Cancel, defaultWidth);
                offsetTotal += textLength - defaultWidth;
                return new POINT(lt.X - offsetTotal, lt.Y);
            }
            else if (ctlId == BTN_Yes)
            {
                int offsetTotal = GetOffset(No, defaultWidth);
                offsetTotal += GetOffset(Cancel, defaultWidth);
                offsetTotal += textLength - defaultWidth;
                return new POINT(lt.X - offsetTotal, lt.Y);
            }
            return lt;
        }

        /// <summary>
        /// Extra pixels a caption needs beyond defaultWidth, or zero for an empty caption or one
        /// that fits. A caption measured at 91 against 75 gives 16.
        /// </summary>
        private static int GetOffset(string text, int defaultWidth)
        {
            if (text.Equals(""))
            {
                return 0;
            }
            int width = CalculateTextWidth(text);
            if (width > defaultWidth)
            {
                return width - defaultWidth;
            }
            return 0;
        }

        private static int CalculateTextWidth(string context)
        {
            // A WPF TextBlock measured with no size limit gives the caption width in
            // device-independent units.
            TextBlock tb = new TextBlock();
            tb.Text = context;
            tb.Measure(new System.Windows.Size(double.PositiveInfinity, double.PositiveInfinity));
            if (ratioDpiX < 0)
            {
                using (Graphics graphics = Graphics.FromHwnd(IntPtr.Zero))
                {
                    // A Graphics created from a null window handle reads the screen's DPI.
                    ratioDpiX =  graphics.DpiX / 96.0;
                }
                
            }
            // Scales to pixels and adds a fixed 16. For example, 50 units at 144 DPI gives
            // 50*1.5+16 = 91.
            return (int)(tb.DesiredSize.Width * ratioDpiX) + 16;
        }
    }
}
