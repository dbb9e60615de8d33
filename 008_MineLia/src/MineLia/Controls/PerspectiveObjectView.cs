using System;

namespace MineLia.Controls
{
    /// <summary>
    /// A view in a perspective's layout.
    /// </summary>
    public class PerspectiveObjectView
    {
        /// <summary>
        /// How the view starts: docked.
        /// </summary>
        public enum Floating
        {
            NONE
        }

        public PerspectiveObjectView(String viewTag)
        {
            ViewTag = viewTag;
        }

        public String ViewTag { get; }
    }
}
