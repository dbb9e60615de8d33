// Stand-in for the AvalonDock docking library's contents (namespace Xceed.Wpf.AvalonDock.Layout):
// LayoutContent, the base of what a pane shows as a tab, and LayoutDocument, an editor tab. Only
// what the desktop client (009) calls. Activating a content deactivates the other contents of its
// tree; closing one asks Closing (which may cancel), takes it out of its tree and tells Closed.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Media;

namespace Xceed.Wpf.AvalonDock.Layout
{
    public abstract class LayoutContent : LayoutElement
    {
        private object content;
        private bool isActive;
        internal bool isSelected;

        public string Title { get; set; }

        public string ContentId { get; set; }

        public ImageSource IconSource { get; set; }

        /// <summary>Whether the user may float the content; calls from code are not limited by it.</summary>
        public bool CanFloat { get; set; } = true;

        /// <summary>What the content shows; the DockingManager of its tree holds it as its logical child.</summary>
        public object Content
        {
            get { return content; }
            set
            {
                content = value;
                LayoutRoot root = Root as LayoutRoot;
                if (root != null)
                {
                    root.OnLayoutChanged();
                }
            }
        }

        /// <summary>Whether the content is in a floating window.</summary>
        public bool IsFloating
        {
            get
            {
                for (ILayoutContainer container = Parent; container != null; container = container.Parent)
                {
                    if (container is LayoutFloatingWindow)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>Whether the content is the one its pane shows; selecting it unselects the others there.</summary>
        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                if (value)
                {
                    Select();
                }
                else
                {
                    isSelected = false;
                }
            }
        }

        internal void Select()
        {
            ILayoutPane pane = Parent as ILayoutPane;
            if (pane != null)
            {
                foreach (LayoutContent other in pane.Children.OfType<LayoutContent>())
                {
                    other.isSelected = false;
                }
            }
            isSelected = true;
        }

        /// <summary>
        /// Whether the content is the active one of its tree. Making it active selects it in its pane
        /// and first deactivates the content that was active; each change raises IsActiveChanged.
        /// </summary>
        public bool IsActive
        {
            get { return isActive; }
            set
            {
                if (isActive == value)
                {
                    return;
                }
                if (value)
                {
                    List<LayoutContent> all = Root != null ? Root.Descendents().OfType<LayoutContent>().ToList() : new List<LayoutContent>();
                    foreach (LayoutContent other in all)
                    {
                        if (other != this && other.IsActive)
                        {
                            other.IsActive = false;
                        }
                    }
                    Select();
                    LayoutDocument document = this as LayoutDocument;
                    if (document != null)
                    {
                        foreach (LayoutDocument other in all.OfType<LayoutDocument>())
                        {
                            other.IsLastFocusedDocument = false;
                        }
                        document.IsLastFocusedDocument = true;
                    }
                }
                isActive = value;
                if (IsActiveChanged != null)
                {
                    IsActiveChanged(this, EventArgs.Empty);
                }
            }
        }

        public event EventHandler IsActiveChanged;

        public event EventHandler<CancelEventArgs> Closing;

        public event EventHandler Closed;

        /// <summary>
        /// Raises Closing; unless a handler cancels, takes the content out of its tree, deactivates it
        /// and raises Closed.
        /// </summary>
        public void Close()
        {
            CancelEventArgs args = new CancelEventArgs();
            if (Closing != null)
            {
                Closing(this, args);
            }
            if (args.Cancel)
            {
                return;
            }
            if (Parent != null)
            {
                Parent.RemoveChild(this);
            }
            IsActive = false;
            if (Closed != null)
            {
                Closed(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>A document: a content of the editor area (a LayoutDocumentPane).</summary>
    public class LayoutDocument : LayoutContent
    {
        /// <summary>Whether this is the document of its tree that was activated last.</summary>
        public bool IsLastFocusedDocument { get; internal set; }
    }
}
