using System;
using System.Collections.Generic;

namespace MineLia
{
    /// <summary>
    /// The link between the desktop and the program that hosts it; a CAD main window creates its
    /// own. Before the desktop starts, the host gives it the start's arguments and the main
    /// window view it shows; the desktop then tells the host the server's commands for it.
    /// </summary>
    public class ExternalBridge
    {
        private static String[] commandLineArgs;

        private static readonly Stack<IMainWindowView> mainWindowViews = new Stack<IMainWindowView>();

        /// <summary>
        /// Given by the host; null when the desktop runs on its own.
        /// </summary>
        public static String[] GetCommandLineArgs()
        {
            return commandLineArgs;
        }

        public static void SetCommandLineArgs(String[] args)
        {
            commandLineArgs = args;
        }

        /// <summary>
        /// The host's main window view for the next desktop that starts.
        /// </summary>
        public static void PushMainWindowView(IMainWindowView view)
        {
            lock (mainWindowViews)
                mainWindowViews.Push(view);
        }

        /// <summary>
        /// Takes the view the host gave last; null when it gave none.
        /// </summary>
        public static IMainWindowView PopMainWindowView()
        {
            lock (mainWindowViews)
                return mainWindowViews.Count > 0 ? mainWindowViews.Pop() : null;
        }

        /// <summary>
        /// The desktop's utilities for the host; no host here calls into them.
        /// </summary>
        public void SetDesktopUtils(IDesktopUtils desktopUtils)
        {
        }

        /// <summary>
        /// A command the server sends to the host: its name, its parameters as name, value...,
        /// and a matrix of integers (e.g. entity ids).
        /// </summary>
        public event Action<String, String[], int[][]> ServerCommand;

        public void HandleServerCommand(String command, String[] parameters, int[][] intMatrix)
        {
            var handler = ServerCommand;
            if (handler != null)
                handler(command, parameters, intMatrix);
        }

        /// <summary>
        /// The tool bar context the desktop switched to; no host here follows it.
        /// </summary>
        public void ToolBarContextChanged(String context)
        {
        }
    }
}
