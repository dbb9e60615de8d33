// Stand-in for the AvalonDock docking library's DockingManager (namespace Xceed.Wpf.AvalonDock):
// a plain WPF control holding a layout. Only what the desktop client (009) calls. It holds the
// contents of its layout as its logical children and gives a window control for each floating
// window of the layout; it draws no docking UI.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Xceed.Wpf.AvalonDock.Controls;
using Xceed.Wpf.AvalonDock.Layout;

namespace Xceed.Wpf.AvalonDock
{
    public class DockingManager : Control
    {
        private LayoutRoot layout;
        private readonly List<FrameworkElement> hosted = new List<FrameworkElement>();
        private readonly List<LayoutFloatingWindowControl> floatingWindows = new List<LayoutFloatingWindowControl>();

        public DockingManager()
        {
            Layout = new LayoutRoot();
        }

        public LayoutRoot Layout
        {
            get { return layout; }
            set
            {
                if (layout != null)
                {
                    layout.Manager = null;
                }
                layout = value;
                if (layout != null)
                {
                    layout.Manager = this;
                }
                OnLayoutChanged();
            }
        }

        /// <summary>The window controls of the layout's floating windows, made when first asked for.</summary>
        public IEnumerable<LayoutFloatingWindowControl> FloatingWindows
        {
            get
            {
                List<LayoutFloatingWindow> models = layout != null ? layout.FloatingWindows.ToList() : new List<LayoutFloatingWindow>();
                foreach (LayoutFloatingWindowControl window in floatingWindows.Where(w => !models.Contains(w.Model)).ToList())
                {
                    floatingWindows.Remove(window);
                    window.Close();
                }
                foreach (LayoutFloatingWindow model in models)
                {
                    if (!floatingWindows.Any(w => w.Model == model))
                    {
                        floatingWindows.Add(new LayoutFloatingWindowControl(model));
                    }
                }
                return floatingWindows.ToArray();
            }
        }

        protected override IEnumerator LogicalChildren
        {
            get { return hosted.ToList().GetEnumerator(); }
        }

        /// <summary>
        /// Takes the contents now in the layout as logical children (those without another parent)
        /// and lets go of those that left it.
        /// </summary>
        internal void OnLayoutChanged()
        {
            List<FrameworkElement> contents = layout != null ? layout.Descendents().OfType<LayoutContent>().Select(c => c.Content).OfType<FrameworkElement>().ToList() : new List<FrameworkElement>();
            foreach (FrameworkElement element in hosted.Where(e => !contents.Contains(e)).ToList())
            {
                hosted.Remove(element);
                RemoveLogicalChild(element);
            }
            foreach (FrameworkElement element in contents)
            {
                if (element.Parent == null)
                {
                    hosted.Add(element);
                    AddLogicalChild(element);
                }
            }
        }
    }
}
