using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using RallaVik;

namespace IxteTia.Util
{
    /// <summary>
    /// The dialog shown while the licence server is lost or shut down: a text for the kind of
    /// loss, Save (runs SaveHandler) and Exit (runs ExitHandler). The user cannot close it
    /// otherwise; the handler closes it with ForceClose when the licence comes back or the
    /// program ends. Save is offered only where the model can still be saved.
    /// </summary>
    public class LicenseServerConnectionLostView : Window
    {
        public enum Type
        {
            CONNECTION_LOST,
            CONNECTION_LOST_IDLE,
            SHUTDOWN,
            SHUTDOWN_NO_FAILOVER
        }

        private bool forceClose;

        public LicenseServerConnectionLostView(Type type)
        {
            bool shutdown = type == Type.SHUTDOWN || type == Type.SHUTDOWN_NO_FAILOVER;
            TitleText = shutdown ? "License_server_shut_down" : "Connection_to_license_server_lost";
            Title = FlLocale.getString(TitleText, true);
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            ShowInTaskbar = false;

            StackPanel panel = new StackPanel { Margin = new Thickness(12) };
            panel.Children.Add(new TextBlock { Text = FlLocale.getString(TitleText), FontWeight = FontWeights.Bold, Margin = new Thickness(0, 0, 0, 8) });
            TextBlock message = new TextBlock { TextWrapping = TextWrapping.Wrap, MaxWidth = 400, Margin = new Thickness(0, 0, 0, 12), Text = FlLocale.getString(MessageResource(type)) };
            panel.Children.Add(message);

            StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            Save = new Button { Content = FlLocale.getString("Save"), MinWidth = 75, Margin = new Thickness(0, 0, 8, 0) };
            Save.Visibility = type == Type.SHUTDOWN_NO_FAILOVER || type == Type.CONNECTION_LOST_IDLE ? Visibility.Collapsed : Visibility.Visible;
            Save.Click += (s, e) => { if (SaveHandler != null) SaveHandler(); };
            Exit = new Button { Content = FlLocale.getString("Exit"), MinWidth = 75 };
            Exit.Click += (s, e) => { if (ExitHandler != null) ExitHandler(); };
            buttons.Children.Add(Save);
            buttons.Children.Add(Exit);
            panel.Children.Add(buttons);
            Content = panel;
        }

        /// <summary>
        /// The resource id of the title.
        /// </summary>
        public string TitleText { get; private set; }

        public Button Save { get; private set; }

        public Button Exit { get; private set; }

        public Action SaveHandler { get; set; }

        public Action ExitHandler { get; set; }

        public void SetEnabled(bool enabled)
        {
            Save.IsEnabled = enabled;
            Exit.IsEnabled = enabled;
        }

        public void ForceClose()
        {
            forceClose = true;
            Close();
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            e.Cancel = !forceClose;
            base.OnClosing(e);
        }

        private static string MessageResource(Type type)
        {
            switch (type)
            {
                case Type.CONNECTION_LOST:
                    return "The_connection_to_the_license_server_was_lost_Save_your_model_or_wait_for_the_connection";
                case Type.CONNECTION_LOST_IDLE:
                    return "The_connection_to_the_license_server_was_lost_Wait_for_the_connection";
                case Type.SHUTDOWN:
                    return "The_license_server_was_shut_down_Save_your_model_or_wait_for_the_connection";
                default:
                    return "The_license_server_was_shut_down_Wait_for_the_connection";
            }
        }
    }
}
