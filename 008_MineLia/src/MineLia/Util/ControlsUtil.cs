using System.Windows;
using System.Windows.Media;

namespace MineLia.Util
{
    /// <summary>
    /// Searches in WPF's visual tree.
    /// </summary>
    public class ControlsUtil
    {
        /// <summary>
        /// The element itself or its nearest visual ancestor of type T; null when there is none.
        /// </summary>
        public static DependencyObject VisualUpwardSearch<T>(DependencyObject source) where T : DependencyObject
        {
            while (source != null && !(source is T))
            {
                source = source is Visual ? VisualTreeHelper.GetParent(source) : LogicalTreeHelper.GetParent(source);
            }
            return source;
        }
    }
}
