using System;
using System.Threading;
using System.Windows.Threading;

namespace IxteTia.XFiles
{
    /// <summary>
    /// Carries the steps of a played X file from the player's thread onto the desktop's GUI thread.
    /// While the server blocks the desktop, a step waits until the block is lifted, so each step
    /// sees the GUI that the previous step's command produced.
    /// </summary>
    public class XPlayer
    {
        private static readonly ManualResetEvent notBlocked = new ManualResetEvent(true);

        /// <summary>
        /// The first main window of the desktop; X files are played in it.
        /// </summary>
        public static MainWindow MainWindow { get; set; }

        /// <summary>
        /// True while an X file is played: the server's dialogs then open no window and take
        /// their answers from X.
        /// </summary>
        public static bool XModality { get; internal set; }

        /// <summary>
        /// Called by the desktop blocker whenever the server blocks or releases the desktops.
        /// </summary>
        public static void SetXBlocking(bool block)
        {
            if (block)
            {
                notBlocked.Reset();
            }
            else
            {
                notBlocked.Set();
            }
        }

        /// <summary>
        /// Runs the action on the GUI thread and returns when it has run; an exception of the
        /// action is thrown here. The action waits behind what the GUI thread has queued (the
        /// server's changes of the previous step, their layout). On the GUI thread itself (a step
        /// inside a step) the action runs at once.
        /// </summary>
        public void Execute(Action action)
        {
            Dispatcher dispatcher = App.DesktopApplication.WindowManager.GetDispatcher();
            if (dispatcher.CheckAccess())
            {
                action();
                return;
            }
            notBlocked.WaitOne();
            dispatcher.Invoke(action, DispatcherPriority.ContextIdle);
        }
    }
}
