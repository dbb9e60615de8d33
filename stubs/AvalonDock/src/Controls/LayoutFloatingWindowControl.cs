// Stand-in for the AvalonDock docking library's floating window control (namespace
// Xceed.Wpf.AvalonDock.Controls): a plain WPF window holding a floating window of the layout. Only
// what the desktop client (009) calls; the DockingManager makes one for each floating window.
using System.Windows;
using Xceed.Wpf.AvalonDock.Layout;

namespace Xceed.Wpf.AvalonDock.Controls
{
    public class LayoutFloatingWindowControl : Window
    {
        internal LayoutFloatingWindowControl(LayoutFloatingWindow model)
        {
            Model = model;
        }

        /// <summary>The layout's floating window that this window shows.</summary>
        public ILayoutElement Model { get; }
    }
}
