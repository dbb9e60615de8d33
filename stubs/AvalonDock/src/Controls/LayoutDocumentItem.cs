// Stand-in for the AvalonDock docking library's document item (namespace
// Xceed.Wpf.AvalonDock.Controls): the element that stands for a document in the docking UI, such as
// its tab's context menu. Only what the desktop client (009) calls.
using System.Windows;
using Xceed.Wpf.AvalonDock.Layout;

namespace Xceed.Wpf.AvalonDock.Controls
{
    public class LayoutDocumentItem : FrameworkElement
    {
        /// <summary>The document this item stands for.</summary>
        public LayoutDocument LayoutElement { get; }
    }
}
