using System;
using System.Windows;

namespace RallaVik
{
    /// <summary>
    /// The splash screen shown while the desktop starts; the start chooses its image, then shows
    /// it, and it is closed once the first window can be presented.
    /// </summary>
    public class ScreenSplasher
    {
        public static SplashScreen Splash { get; set; }

        private static bool shown;

        public static void ShowSplash()
        {
            if (Splash != null && !shown)
            {
                Splash.Show(false);
                shown = true;
            }
        }

        /// <summary>
        /// Closes the splash screen at once; nothing happens when none is shown.
        /// </summary>
        public static void CloseSplash()
        {
            if (Splash != null && shown)
            {
                shown = false;
                Splash.Close(TimeSpan.Zero);
            }
        }

        /// <summary>
        /// Closes the splash screen when a window has loaded.
        /// </summary>
        public static void CloseHandler(object sender, RoutedEventArgs e)
        {
            CloseSplash();
        }
    }
}
