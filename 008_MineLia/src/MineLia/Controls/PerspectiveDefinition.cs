using System;
using System.Collections.Generic;

namespace MineLia.Controls
{
    /// <summary>
    /// A perspective as the server defines it: its type, its layout and the temporary views it
    /// may show (by tag prefix).
    /// </summary>
    public class PerspectiveDefinition
    {
        /// <summary>
        /// Where a view goes beside the editor area: before or after it, side by side or (the
        /// _VERTICAL ones) above and below.
        /// </summary>
        public enum ViewToEditorPaneRelation
        {
            BEFORE, AFTER, BEFORE_VERTICAL, AFTER_VERTICAL
        }

        public PerspectiveUtil.PerspectiveType Type { get; set; }

        public PerspectiveData Data { get; } = new PerspectiveData();

        /// <summary>
        /// The temporary views by tag prefix, each with its title.
        /// </summary>
        public Dictionary<String, String> TemporaryViews { get; } = new Dictionary<String, String>();

        /// <summary>
        /// The documents the perspective always has, by view tag.
        /// </summary>
        public HashSet<String> NonTemporaryDocuments { get; } = new HashSet<String>();

        /// <summary>
        /// The relation a view's home pane names ("before", "after_vertical"...), or null when it
        /// names a view instead.
        /// </summary>
        public static ViewToEditorPaneRelation? GetViewToEditorPaneRelation(String homePane)
        {
            ViewToEditorPaneRelation relation;
            if (homePane != null && Enum.TryParse(homePane, true, out relation) && !Char.IsDigit(homePane[0]))
                return relation;
            return null;
        }
    }
}
