using System.Windows.Controls;

namespace IxteTia
{
    /// <summary>
    /// The content of the progress view: MainPanel holds the view's widgets and the progress
    /// shown in the desktop.
    /// </summary>
    public class ProgressPanel : UserControl
    {
        public ProgressPanel()
        {
            MainPanel = new Grid();
            ProgressView = new ProgressView(MainPanel);
            Content = MainPanel;
        }

        public Grid MainPanel { get; private set; }

        public ProgressView ProgressView { get; private set; }
    }
}
