using System;

namespace MineLia.Controls
{
    /// <summary>
    /// A view in a perspective's layout.
    /// </summary>
    public class PerspectiveObjectView
    {
        /// <summary>
        /// Whether the view starts docked or floating.
        /// </summary>
        public enum Floating
        {
            NONE, FLOATING
        }

        public String ViewTag { get; set; }
    }
}
