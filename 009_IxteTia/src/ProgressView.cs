/*
 * Builds a message line, a 0 to 100 bar and a panel of detail lines into the given grid, then
 * rewrites them from each server progress message. Update clears everything when the message fully
 * closes user progress. Otherwise it sets the text and the bar and rebuilds the detail lines from
 * scratch, so lines from an earlier message never linger. Clear resets the same three parts.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Rennetor.NData;

namespace IxteTia
{
    /// <summary>
    /// Progress shown inside the desktop (the progress view) instead of a pop-up: the message and
    /// the bar, then one line per enabled detail level with its header. Clear empties it.
    /// </summary>
    public class ProgressView
    {
        private readonly TextBlock message;
        private readonly ProgressBar progress;
        private readonly StackPanel levels;

        public ProgressView(Grid panel)
        {
            message = new TextBlock { TextWrapping = TextWrapping.Wrap, Margin = new Thickness(4) };
            progress = new ProgressBar { Height = 16, Minimum = 0, Maximum = 100, Margin = new Thickness(4) };
            levels = new StackPanel { Margin = new Thickness(4) };
            StackPanel content = new StackPanel();
            content.Children.Add(message);
            content.Children.Add(progress);
            content.Children.Add(levels);
            panel.Children.Add(content);
        }

        public void Update(MainWindow mainWindow, NProgressInfo info)
        {
            if (info.FullCloseUserProgress)
            {
                Clear(mainWindow);
                return;
            }
            message.Text = info.Message;
            // A negative Work makes the bar indeterminate, and the value is clamped to 0 so it
            // stays in range: Work -1 gives a moving bar at 0.
            progress.IsIndeterminate = info.Work < 0;
            progress.Value = Math.Max(0, info.Work);
            levels.Children.Clear();
            if (info.DetailLevels != null && info.DetailLevelEnabled != null)
            {
                // Stops at the shorter of the two arrays: with 3 levels and 2 flags, level 2 is
                // never shown.
                for (int i = 0; i < info.DetailLevels.Count && i < info.DetailLevelEnabled.Length; i++)
                {
                    string[] level = info.DetailLevels[i];
                    if (!info.DetailLevelEnabled[i] || level == null || level.Length == 0)
                    {
                        continue;
                    }
                    // Without a header for that index, only the level's entries are shown, joined
                    // by spaces: {"a","b"} shows "a b".
                    string header = info.DetailHeaders != null && i < info.DetailHeaders.Length ? info.DetailHeaders[i] + ": " : "";
                    levels.Children.Add(new TextBlock { Text = header + string.Join(" ", level), TextWrapping = TextWrapping.Wrap });
                }
            }
        }

        public void Clear(MainWindow mainWindow)
        {
            message.Text = "";
            progress.IsIndeterminate = false;
            progress.Value = 0;
            levels.Children.Clear();
        }
    }
}
