using System;
using System.Collections.Generic;

namespace IxteTia
{
    /// <summary>
    /// Applies the desktop preferences to one main window while it is registered: the ribbon's
    /// minimized state and the quick access toolbar's position. A change is announced once with
    /// PreferenceChanged and reaches every registered window on its dispatcher.
    /// </summary>
    public class DesktopPreferencesListener
    {
        private static readonly List<DesktopPreferencesListener> listeners = new List<DesktopPreferencesListener>();

        private readonly MainWindow mainWindow;

        public DesktopPreferencesListener(MainWindow mainWindow)
        {
            this.mainWindow = mainWindow;
        }

        public void AddPreferenceListener()
        {
            lock (listeners)
            {
                if (!listeners.Contains(this))
                {
                    listeners.Add(this);
                }
            }
        }

        public void RemovePreferenceListener()
        {
            lock (listeners)
            {
                listeners.Remove(this);
            }
        }

        public static void PreferenceChanged(string name, string value)
        {
            List<DesktopPreferencesListener> current;
            lock (listeners)
            {
                current = new List<DesktopPreferencesListener>(listeners);
            }
            foreach (DesktopPreferencesListener listener in current)
            {
                listener.mainWindow.Dispatcher.BeginInvoke((Action)(() => listener.Apply(name, value)));
            }
        }

        private void Apply(string name, string value)
        {
            bool on = "true".Equals(value, StringComparison.OrdinalIgnoreCase) || "on".Equals(value, StringComparison.OrdinalIgnoreCase);
            switch (name)
            {
                case "general.custom.minimizeribbon":
                    mainWindow.MainView.UpdateRibbonMinimize(on);
                    break;
                case "general.custom.quickaccessabove":
                    mainWindow.MainView.UpdateRibbonQuickAccessPosition(on);
                    break;
            }
        }
    }
}
