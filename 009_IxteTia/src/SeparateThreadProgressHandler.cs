using System.Threading;
using System.Windows;
using System.Windows.Threading;
using RallaVik;

namespace IxteTia
{
    /// <summary>
    /// The progress window of a connect or file open: it runs on a thread of its own (its own
    /// dispatcher), so it keeps showing while the UI thread waits for the server. A start while it
    /// shows is ignored; a stop while none shows does nothing.
    /// </summary>
    public static class SeparateThreadProgressHandler
    {
        private static readonly object sync = new object();
        private static Dispatcher dispatcher;
        private static ProgressWindow window;

        public static void StartProgress()
        {
            lock (sync)
            {
                if (dispatcher != null)
                {
                    return;
                }
                var shown = new ManualResetEvent(false);
                var thread = new Thread(() =>
                {
                    window = new ProgressWindow
                        {
                            Title = FlLocale.getString("Progress"),
                            WindowStartupLocation = WindowStartupLocation.CenterScreen,
                            Topmost = true
                        };
                    window.Message.Text = FlLocale.getString("Loading") + "...";
                    window.Progress.IsIndeterminate = true;
                    window.Cancel.Visibility = Visibility.Collapsed;
                    window.Show();
                    dispatcher = Dispatcher.CurrentDispatcher;
                    shown.Set();
                    Dispatcher.Run();
                });
                thread.SetApartmentState(ApartmentState.STA);
                thread.IsBackground = true;
                thread.Start();
                shown.WaitOne();
            }
        }

        public static void StopProgress()
        {
            lock (sync)
            {
                if (dispatcher == null)
                {
                    return;
                }
                ProgressWindow shownWindow = window;
                dispatcher.BeginInvoke(new System.Action(() =>
                {
                    shownWindow.AllowClose = true;
                    shownWindow.Close();
                    Dispatcher.CurrentDispatcher.InvokeShutdown();
                }));
                dispatcher = null;
                window = null;
            }
        }
    }
}
