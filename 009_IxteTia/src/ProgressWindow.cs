using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Rennetor.NData;
using RallaVik;
using IxteTia.Bridge;

namespace IxteTia
{
    /// <summary>
    /// The pop-up progress window: a message, a bar, a details line (USER progress) or the first
    /// shown levels of the server's detail levels, each with its own bar and stop button (RENNETOR
    /// progress), and Cancel. The user cannot close it; MainWindow closes it after setting
    /// AllowClose. Opened for a main window, it follows that window's progress messages while open.
    /// </summary>
    public class ProgressWindow : Window, IProgressListener
    {
        private readonly MainWindow mainWindow;
        private readonly StackPanel levelPanel = new StackPanel();
        private readonly List<TextBlock> levelTexts = new List<TextBlock>();
        private readonly List<ProgressBar> levelBars = new List<ProgressBar>();
        private int shownLevels;

        public ProgressWindow() : this(null)
        {
        }

        public ProgressWindow(MainWindow mainWindow)
        {
            this.mainWindow = mainWindow;
            Width = 400;
            Height = 200;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            ShowInTaskbar = false;

            StackPanel panel = new StackPanel { Margin = new Thickness(12) };
            Message = new TextBlock { TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 0, 0, 8) };
            Progress = new ProgressBar { Height = 18, Minimum = 0, Maximum = 100, Margin = new Thickness(0, 0, 0, 8) };
            Details = new TextBlock { TextWrapping = TextWrapping.Wrap, Visibility = Visibility.Collapsed, Margin = new Thickness(0, 0, 0, 8) };
            Cancel = new Button { Content = FlLocale.getString("Cancel"), MinWidth = 75, HorizontalAlignment = HorizontalAlignment.Right, IsCancel = true };
            Cancel.Click += (s, e) => Stop(-1);
            panel.Children.Add(Message);
            panel.Children.Add(Progress);
            panel.Children.Add(Details);
            panel.Children.Add(levelPanel);
            panel.Children.Add(Cancel);
            Content = panel;

            if (mainWindow != null)
            {
                Loaded += (s, e) => mainWindow.ProgressListeners.Add(this);
                Closed += (s, e) => mainWindow.ProgressListeners.Remove(this);
            }
        }

        public TextBlock Message { get; private set; }

        public ProgressBar Progress { get; private set; }

        public TextBlock Details { get; private set; }

        public Button Cancel { get; private set; }

        /// <summary>
        /// The target of the progress this window was opened for.
        /// </summary>
        public ProgressTarget CurrentTarget { get; set; }

        public bool AllowClose { get; set; }

        /// <summary>
        /// Shows the first count detail levels (a text, a bar and a stop button each) and hides
        /// the others.
        /// </summary>
        public void SetShownRennetorProgressLevels(int count)
        {
            while (levelTexts.Count < count)
            {
                int level = levelTexts.Count;
                TextBlock text = new TextBlock { TextWrapping = TextWrapping.Wrap };
                ProgressBar bar = new ProgressBar { Height = 14, Minimum = 0, Maximum = 100 };
                Button stop = new Button { Content = FlLocale.getString("Stop"), Margin = new Thickness(8, 0, 0, 0) };
                stop.Click += (s, e) => Stop(level);
                DockPanel row = new DockPanel { Margin = new Thickness(0, 0, 0, 6) };
                DockPanel.SetDock(stop, Dock.Right);
                row.Children.Add(stop);
                StackPanel texts = new StackPanel();
                texts.Children.Add(text);
                texts.Children.Add(bar);
                row.Children.Add(texts);
                levelPanel.Children.Add(row);
                levelTexts.Add(text);
                levelBars.Add(bar);
            }
            for (int i = 0; i < levelPanel.Children.Count; i++)
            {
                levelPanel.Children[i].Visibility = i < count ? Visibility.Visible : Visibility.Collapsed;
            }
            shownLevels = count;
            Height = 200 + 50 * count;
        }

        /// <summary>
        /// Takes each shown level's text (entry 0) and percentage (entry 1, digits and dots) from
        /// the server's detail levels.
        /// </summary>
        public void ProgressUpdate(NProgressInfo info)
        {
            if (info.DetailLevels == null)
            {
                return;
            }
            for (int i = 0; i < shownLevels && i < info.DetailLevels.Count; i++)
            {
                string[] level = info.DetailLevels[i];
                if (level == null || level.Length == 0)
                {
                    continue;
                }
                levelTexts[i].Text = level[0];
                double value = 0;
                if (level.Length > 1)
                {
                    Double.TryParse(System.Text.RegularExpressions.Regex.Replace(level[1], "[^0-9.]", ""),
                        System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value);
                }
                levelBars[i].Value = value;
            }
        }

        private void Stop(int level)
        {
            if (mainWindow != null)
            {
                mainWindow.CommandManager.Run(new ProgressCommand(mainWindow, true, level, false));
            }
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            e.Cancel = !AllowClose;
            base.OnClosing(e);
        }
    }
}
