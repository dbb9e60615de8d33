// Stand-in for the AvalonDock docking library's layout model (namespace
// Xceed.Wpf.AvalonDock.Layout): the element interfaces, the element and group bases and
// Descendents(). The library is not served here; this is only what the desktop client (009) calls.
// Every element knows its parent and its root; adding an element to a group takes it out of the
// group that held it before, so an element is in one place of one tree at a time.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;

namespace Xceed.Wpf.AvalonDock.Layout
{
    public interface ILayoutElement
    {
        ILayoutContainer Parent { get; }
        ILayoutRoot Root { get; }
    }

    public interface ILayoutContainer : ILayoutElement
    {
        IEnumerable<ILayoutElement> Children { get; }
        int ChildrenCount { get; }
        void RemoveChild(ILayoutElement element);
    }

    /// <summary>An element that a LayoutPanel can hold.</summary>
    public interface ILayoutPanelElement : ILayoutElement
    {
    }

    /// <summary>A pane: a group of contents of which one is selected (shown).</summary>
    public interface ILayoutPane : ILayoutPanelElement, ILayoutContainer
    {
    }

    /// <summary>What a LayoutDocumentPaneGroup can hold: document panes and groups of them.</summary>
    public interface ILayoutDocumentPane : ILayoutPanelElement
    {
    }

    public interface ILayoutRoot : ILayoutContainer
    {
        DockingManager Manager { get; }
        LayoutPanel RootPanel { get; }
    }

    /// <summary>
    /// An element of the layout tree. A DependencyObject, so that the client's behaviours can
    /// attach their properties to it.
    /// </summary>
    public abstract class LayoutElement : DependencyObject, ILayoutElement
    {
        private ILayoutContainer parent;

        /// <summary>The children list that holds this element, if any.</summary>
        internal ILayoutChildren List;

        public ILayoutContainer Parent
        {
            get { return parent; }
        }

        /// <summary>The root of the tree this element is in, or null when the tree has none.</summary>
        public ILayoutRoot Root
        {
            get
            {
                ILayoutElement element = this;
                while (element.Parent != null)
                {
                    element = element.Parent;
                }
                return element as ILayoutRoot;
            }
        }

        internal void SetParent(ILayoutContainer value)
        {
            if (parent != value)
            {
                parent = value;
                OnParentChanged();
            }
        }

        internal virtual void OnParentChanged()
        {
        }

        internal virtual void OnChildAdded(LayoutElement child)
        {
        }
    }

    /// <summary>A list of children as seen from outside the collection type.</summary>
    internal interface ILayoutChildren
    {
        LayoutElement Owner { get; }
        int Count { get; }
        int IndexOf(LayoutElement element);
        void InsertAt(int index, LayoutElement element);
        /// <summary>Takes the element out without clearing its parent: it is moving elsewhere.</summary>
        void Detach(LayoutElement element);
    }

    /// <summary>The children of a group: keeps each child's parent and tells the root of changes.</summary>
    internal class LayoutChildren<T> : ObservableCollection<T>, ILayoutChildren where T : class, ILayoutElement
    {
        private readonly LayoutElement owner;

        public LayoutChildren(LayoutElement owner)
        {
            this.owner = owner;
        }

        public LayoutElement Owner
        {
            get { return owner; }
        }

        public int IndexOf(LayoutElement element)
        {
            return IndexOf(element as T);
        }

        public void InsertAt(int index, LayoutElement element)
        {
            Insert(index, (T)(object)element);
        }

        public void Detach(LayoutElement element)
        {
            int index = IndexOf(element as T);
            if (index >= 0)
            {
                base.RemoveItem(index);
                element.List = null;
                Changed();
            }
        }

        protected override void InsertItem(int index, T item)
        {
            LayoutElement element = item as LayoutElement;
            if (element == null)
            {
                throw new ArgumentNullException("item");
            }
            if (element.List == this)
            {
                int old = IndexOf(item);
                base.RemoveItem(old);
                if (old < index)
                {
                    index--;
                }
            }
            else if (element.List != null)
            {
                element.List.Detach(element);
            }
            else if (element.Parent != null)
            {
                element.Parent.RemoveChild(element);
            }
            base.InsertItem(index, item);
            element.List = this;
            element.SetParent((ILayoutContainer)owner);
            owner.OnChildAdded(element);
            Changed();
        }

        protected override void RemoveItem(int index)
        {
            LayoutElement element = this[index] as LayoutElement;
            base.RemoveItem(index);
            element.List = null;
            element.SetParent(null);
            Changed();
        }

        protected override void SetItem(int index, T item)
        {
            RemoveItem(index);
            InsertItem(index, item);
        }

        protected override void ClearItems()
        {
            while (Count > 0)
            {
                RemoveItem(Count - 1);
            }
        }

        private void Changed()
        {
            LayoutRoot root = owner.Root as LayoutRoot;
            if (root != null)
            {
                root.OnLayoutChanged();
            }
        }
    }

    /// <summary>An element holding an ordered list of children of one kind.</summary>
    public abstract class LayoutGroup<T> : LayoutElement, ILayoutContainer where T : class, ILayoutElement
    {
        private readonly LayoutChildren<T> children;

        protected LayoutGroup()
        {
            children = new LayoutChildren<T>(this);
        }

        public ObservableCollection<T> Children
        {
            get { return children; }
        }

        IEnumerable<ILayoutElement> ILayoutContainer.Children
        {
            get { return children; }
        }

        public int ChildrenCount
        {
            get { return children.Count; }
        }

        public void RemoveChild(ILayoutElement element)
        {
            children.Remove(element as T);
        }

        public int IndexOfChild(ILayoutElement element)
        {
            return children.IndexOf(element as T);
        }

        public void InsertChildAt(int index, ILayoutElement element)
        {
            children.Insert(index, (T)element);
        }
    }

    public static class LayoutExtensions
    {
        /// <summary>Every element below the container, depth first, each before its own children.</summary>
        public static IEnumerable<ILayoutElement> Descendents(this ILayoutContainer container)
        {
            foreach (ILayoutElement child in container.Children)
            {
                yield return child;
                ILayoutContainer childContainer = child as ILayoutContainer;
                if (childContainer != null)
                {
                    foreach (ILayoutElement descendent in childContainer.Descendents())
                    {
                        yield return descendent;
                    }
                }
            }
        }
    }
}
