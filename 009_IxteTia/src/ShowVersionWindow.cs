using System.Windows;
using System.Windows.Controls;
using RallaVik;

namespace IxteTia
{
    /// <summary>
    /// The window of the -v (-version, /v, /version) argument: the product's name and full version
    /// number. OK closes it.
    /// </summary>
    public class ShowVersionWindow : Window
    {
        public ShowVersionWindow()
        {
            Title = FlLocale.getString("Version");
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;

            StackPanel panel = new StackPanel { Margin = new Thickness(12) };
            panel.Children.Add(new TextBlock { Text = Version.GetFullName(), Margin = new Thickness(0, 0, 0, 8) });
            Button ok = new Button { Content = FlLocale.getString("OK"), MinWidth = 75, IsDefault = true, IsCancel = true, HorizontalAlignment = HorizontalAlignment.Right };
            ok.Click += (s, e) => Close();
            panel.Children.Add(ok);
            Content = panel;
        }
    }
}
