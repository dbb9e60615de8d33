using System.IO;
using System.Windows;
using System.Windows.Controls.Ribbon;
using IxteTia.XFiles.XML;
using RallaVik;

namespace IxteTia.XFiles
{
    /// <summary>
    /// The develop tab's menu of the XML X files in a folder of the test data tree
    /// (test/&lt;folder&gt;): an item a file, which plays it. Model files reset the session first;
    /// application files play on in the application.
    /// </summary>
    public class XFileMenuBuilder
    {
        private readonly string directory;

        private readonly bool reset;

        public XFileMenuBuilder(string folder, bool reset)
        {
            directory = Path.Combine(SystemUtil.GetTestDataRoot(), "test", folder);
            this.reset = reset;
        }

        public bool HasXFiles()
        {
            return Directory.Exists(directory) && Directory.GetFiles(directory, "*.xml").Length > 0;
        }

        public void AddMenuItems(MainWindow mainWindow, RibbonMenuButton menuButton)
        {
            foreach (string file in Directory.GetFiles(directory, "*.xml"))
            {
                RibbonMenuItem menuItem = new RibbonMenuItem();
                menuItem.Header = Path.GetFileNameWithoutExtension(file);
                menuItem.Click += delegate (object s, RoutedEventArgs a)
                {
                    mainWindow.TriggerFocusLost();
                    XInfo xInfo = new XInfo(file);
                    xInfo.Reset = reset;
                    xInfo.IsApp = !reset;
                    new XRunner().Run(new XMLPlayer(file), xInfo);
                    a.Handled = true;
                };
                menuButton.Items.Add(menuItem);
            }
        }
    }
}
