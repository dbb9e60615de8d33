using System.Windows;

namespace IxteTia.Controls
{
    /// <summary>
    /// What a docked view pane carries besides its title: its description and whether it is a
    /// stand-alone view.
    /// </summary>
    public static class DockablePaneBehavior
    {
        public static readonly DependencyProperty DescriptionProperty =
            DependencyProperty.RegisterAttached("Description", typeof(string), typeof(DockablePaneBehavior), new PropertyMetadata(null));

        public static readonly DependencyProperty IsStandaloneProperty =
            DependencyProperty.RegisterAttached("IsStandalone", typeof(bool), typeof(DockablePaneBehavior), new PropertyMetadata(false));

        public static void SetDescription(DependencyObject pane, string value)
        {
            pane.SetValue(DescriptionProperty, value);
        }

        public static void SetIsStandalone(DependencyObject pane, bool value)
        {
            pane.SetValue(IsStandaloneProperty, value);
        }
    }
}
