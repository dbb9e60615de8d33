using System.Windows.Controls;

namespace IxteTia.Controls
{
    /// <summary>
    /// The header of a pane: a text, and a bar with the back and forth toolbar and the trail of
    /// panes leading to this one.
    /// </summary>
    public class BreadcrumbHeader : ContentControl
    {
        /// <summary>
        /// The bar under the text: the toolbar (BackAndForths) and the crumbs (Breadcrumbs).
        /// </summary>
        public class BreadcrumbBarPanel : Border
        {
            public BreadcrumbBarPanel()
            {
                DockPanel panel = new DockPanel();
                BackAndForths = new StackPanel { Orientation = Orientation.Horizontal };
                DockPanel.SetDock(BackAndForths, Dock.Left);
                Breadcrumbs = new StackPanel { Orientation = Orientation.Horizontal };
                panel.Children.Add(BackAndForths);
                panel.Children.Add(Breadcrumbs);
                Child = panel;
            }

            public StackPanel BackAndForths { get; private set; }

            public StackPanel Breadcrumbs { get; private set; }
        }

        public BreadcrumbHeader()
        {
            StackPanel panel = new StackPanel();
            Text = new Label();
            BreadcrumbBar = new BreadcrumbBarPanel();
            panel.Children.Add(Text);
            panel.Children.Add(BreadcrumbBar);
            Content = panel;
            Focusable = false;
        }

        public Label Text { get; private set; }

        public BreadcrumbBarPanel BreadcrumbBar { get; private set; }
    }
}
