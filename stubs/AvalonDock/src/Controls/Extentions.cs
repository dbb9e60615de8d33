// Stand-in for the AvalonDock docking library's tree helpers (namespace
// Xceed.Wpf.AvalonDock.Controls, class Extentions as the library spells it). Only what the desktop
// client (009) calls.
using System.Collections.Generic;
using System.Windows;

namespace Xceed.Wpf.AvalonDock.Controls
{
    public static class Extentions
    {
        /// <summary>Every logical descendant of the element that is a T, depth first.</summary>
        public static IEnumerable<T> FindLogicalChildren<T>(this DependencyObject element) where T : DependencyObject
        {
            foreach (object child in LogicalTreeHelper.GetChildren(element))
            {
                DependencyObject node = child as DependencyObject;
                if (node == null)
                {
                    continue;
                }
                if (node is T)
                {
                    yield return (T)node;
                }
                foreach (T descendant in node.FindLogicalChildren<T>())
                {
                    yield return descendant;
                }
            }
        }
    }
}
