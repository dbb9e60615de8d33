using System;
using System.Collections.Generic;
using System.Linq;

namespace MineLia.Controls
{
    /// <summary>
    /// The layout of a perspective: the groups that hold its views.
    /// </summary>
    public class PerspectiveData
    {
        public List<AbstractPerspectiveObjectGroup> Groups { get; } = new List<AbstractPerspectiveObjectGroup>();

        /// <summary>
        /// The group that holds the view, or null.
        /// </summary>
        public AbstractPerspectiveObjectGroup GetContainerOfView(String viewTag)
        {
            return Groups.FirstOrDefault(group => group.Views.Any(view => view.ViewTag == viewTag)
                || group is PerspectiveObjectEditorArea && ((PerspectiveObjectEditorArea)group).SingletonViews.Any(view => view.ViewTag == viewTag));
        }

        /// <summary>
        /// Whether the view is a document, that is, lies in an editor area.
        /// </summary>
        public Boolean IsDocument(String viewTag)
        {
            return GetContainerOfView(viewTag) is PerspectiveObjectEditorArea;
        }
    }
}
