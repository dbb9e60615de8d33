using System.Collections;
using System.Collections.Generic;
using System.Windows.Threading;

namespace IxteTia
{
    /// <summary>
    /// The desktop's main windows in the order they were opened, found by tag. The windows are
    /// enumerated on a copy, so a window may be added or removed while they are visited.
    /// </summary>
    public class WindowManager : IEnumerable<MainWindow>
    {
        private readonly List<MainWindow> windows = new List<MainWindow>();

        public int Count
        {
            get { return windows.Count; }
        }

        public void AddWindow(MainWindow window)
        {
            windows.Add(window);
        }

        public bool HasWindow(string tag)
        {
            return GetWindow(tag) != null;
        }

        /// <returns>the window with the tag, or null</returns>
        public MainWindow GetWindow(string tag)
        {
            foreach (MainWindow window in windows)
            {
                if (window.Tag != null && window.Tag == tag)
                {
                    return window;
                }
            }
            return null;
        }

        public void RemoveWindow(string tag)
        {
            MainWindow window = GetWindow(tag);
            if (window != null)
            {
                windows.Remove(window);
            }
        }

        /// <summary>
        /// Gives the window known by the client's tag the server's tag and X tag. An unknown
        /// client tag changes nothing, except that the primary window without a tag takes it.
        /// </summary>
        public void ReTag(string clientTag, string serverTag, string xTag)
        {
            MainWindow window = GetWindow(clientTag);
            if (window == null && clientTag == null && windows.Count > 0 && windows[0].Tag == null)
            {
                window = windows[0];
            }
            if (window != null)
            {
                window.Tag = serverTag;
                if (xTag != null)
                {
                    window.XTag = xTag;
                }
            }
        }

        /// <summary>
        /// The active window's, else the last opened visible one's, else the first window.
        /// </summary>
        public MainWindow GetTopMostWindow()
        {
            MainWindow top = null;
            foreach (MainWindow window in windows)
            {
                if (window.MainView == null || window.MainView.IsClosed())
                {
                    continue;
                }
                if (window.MainView.GetOwner() != null && window.MainView.GetOwner().IsActive)
                {
                    return window;
                }
                if (window.MainView.GetVisible())
                {
                    top = window;
                }
            }
            return top ?? (windows.Count > 0 ? windows[0] : null);
        }

        /// <summary>
        /// The dispatcher of the first window with a view, else the current thread's.
        /// </summary>
        public Dispatcher GetDispatcher()
        {
            foreach (MainWindow window in windows)
            {
                if (window.MainView != null)
                {
                    return window.MainView.GetDispatcher();
                }
            }
            return Dispatcher.CurrentDispatcher;
        }

        public IEnumerator<MainWindow> GetEnumerator()
        {
            return new List<MainWindow>(windows).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
