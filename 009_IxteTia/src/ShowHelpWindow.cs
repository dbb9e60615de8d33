using System.Windows;
using System.Windows.Controls;
using RallaVik;

namespace IxteTia
{
    /// <summary>
    /// The window of the -h (-help, /h, /help) argument: the command line the desktop takes, as
    /// App.OnStartup reads it. OK closes it.
    /// </summary>
    public class ShowHelpWindow : Window
    {
        private const string Usage =
            "IxteTia [-h | -v] [-D<name>=<value> ...] [<JVM argument> ...] [client | mphclient | appclient | application <file> | test]\n" +
            "\n" +
            "  -h, -help           show this help\n" +
            "  -v, -version        show the version\n" +
            "  -Dcs.<name>=<value> a system property of the desktop, e.g.\n" +
            "                      -Dcs.open=<file>, -Dcs.run=<file>, -Dcs.root=<folder>,\n" +
            "                      -Dcs.applicationuri=<client URI>, -Dcs.connect\n" +
            "  -D<name>=<value>, -X<option>, -agentlib..., -agentpath..., -javaagent..., -verbose...,\n" +
            "  -javadebug          arguments of the local back end's JVM\n" +
            "  client, mphclient   connect to a server\n" +
            "  appclient           connect to an application server\n" +
            "  application <file>  run the application file\n" +
            "  test                run the installation's GUI tests";

        public ShowHelpWindow()
        {
            Title = Version.GetFullName();
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;

            StackPanel panel = new StackPanel { Margin = new Thickness(12) };
            panel.Children.Add(new TextBlock { Text = Usage, FontFamily = new System.Windows.Media.FontFamily("Consolas"), Margin = new Thickness(0, 0, 0, 8) });
            Button ok = new Button { Content = FlLocale.getString("OK"), MinWidth = 75, IsDefault = true, IsCancel = true, HorizontalAlignment = HorizontalAlignment.Right };
            ok.Click += (s, e) => Close();
            panel.Children.Add(ok);
            Content = panel;
        }
    }
}
