/*
 * Keeps one process-wide progress window for start-up. Start opens it, Update pushes the message
 * and percentage into it, and Stop closes it and clears the reference so a later Start can open a
 * new one. Update and Stop do nothing while no window is open.
 */
using System;
using System.Windows;
using Rennetor.NData;
using RallaVik;

namespace IxteTia.Util
{
    public class InitializationProgressHandler
    {
        public static InitializationProgressHandler INSTANCE = new InitializationProgressHandler();

        private ProgressWindow initializationProgressWindow;

        private InitializationProgressHandler()
        {
        }

        public void Start(string initialMessage)
        {
            // A second Start while the window is open is ignored, including its message.
            if (initializationProgressWindow == null)
            {
                initializationProgressWindow = new ProgressWindow
                    {
                        AllowClose = true,
                        Title = FlLocale.getString("Progress"),
                        WindowStartupLocation = WindowStartupLocation.CenterScreen
                    };
                initializationProgressWindow.Message.Text = initialMessage;
                initializationProgressWindow.Show();
            }
        }

        public void Update(NInitProgressInfo progress)
        {
            if (initializationProgressWindow != null)
            {
                initializationProgressWindow.Message.Text = progress.ProgressMessage;
                // The percentage is written as-is to the progress bar's value.
                initializationProgressWindow.Progress.Value = progress.PercentageComplete;
            }
        }

        public void Stop()
        {
            if (initializationProgressWindow != null)
            {
                initializationProgressWindow.Close();
                initializationProgressWindow = null;
            }
        }
    }
}
