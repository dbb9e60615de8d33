/*
 * Builds the INIT bridge command by collecting, for every main window the window manager yields,
 * its type, tag, visibility and open optional views into parallel arrays. It also records whether
 * the window of type MAINWINDOW is visible and, when given, adds the single-desktop choice and the
 * license lists from the disconnect info.
 */
using System;
using Rennetor.Command;
using System.Collections.Generic;
using Rennetor.Application;
using Rennetor.NData;

namespace IxteTia.Bridge
{
    class InitializeCommand : BasicInitializeCommand
    {
        /// <summary>
        /// Set from the last window typed MAINWINDOW; stays false when no such window exists.
        /// </summary>
        public bool MainDesktopVisible { get; private set; }

        public InitializeCommand(bool singleProcess, bool? singleDesktop, string[] prefProps, string[] prefValues, NDisconnectInfo disconnectInfo)
            : base(global::Rennetor.Command.BridgeCommand.CommandType.INIT, true, prefProps, prefValues)
        {
            List<string> winTypes = new List<string>();
            List<string> winTags = new List<string>();
            List<bool> winVisible = new List<bool>();
            List<string[]> openViews = new List<string[]>();

            foreach (MainWindow mainWindow in App.DesktopApplication.WindowManager)
            {
                winTypes.Add(mainWindow.WindowType);
                winTags.Add(mainWindow.Tag);
                winVisible.Add(mainWindow.MainView.GetVisible());
                List<String> optionalViewArray = mainWindow.MainView.GetOpenOptionalViews();
                // A null list becomes a null entry, keeping all four lists the same length so
                // index i describes one window.
                openViews.Add(optionalViewArray != null ? optionalViewArray.ToArray() : null);
            }
            for (int i = 0; i < winTypes.Count; i++)
            {
                if(winTypes[i] == "MAINWINDOW")
                {
                    MainDesktopVisible = winVisible[i];
                }
            }
            AddParameter("WindowTypes", winTypes.ToArray());
            AddParameter("WindowTags", winTags.ToArray());
            AddParameter("Visible", winVisible.ToArray());
            AddParameter("OpenViews", openViews.ToArray());

            // Null means no UseSingleDesktop parameter is sent at all.
            if (singleDesktop.HasValue)
                AddParameter("UseSingleDesktop", singleDesktop.Value);

            if (null != disconnectInfo )
            {
                AddParameter("Licenses", disconnectInfo.Licenses);
                AddParameter("BlockedLicenses", disconnectInfo.BlockedLicenses);
                AddParameter("NoTestLicenses", disconnectInfo.NoTestLicenses);
            }
        }
    }
}
