namespace Rennetor.NData
{
    /// <summary>
    /// A menu, tool bar, or ribbon tab or gallery, with its text, icon and state.
    /// </summary>
    public class NMenu : NMenuItemContainer
    {
        public string Text { get; set; }

        public NIcon Icon { get; set; }

        public bool IsEnabled { get; set; }

        public bool IsVisible { get; set; }

        public bool IsGallery { get; set; }

        /// <summary>
        /// The size of the menu's button in a ribbon ("large", "small").
        /// </summary>
        public string PreferredSize { get; set; }

        /// <summary>
        /// A ribbon tab's colour group, and the context it is shown for, if it is contextual.
        /// </summary>
        public string ColorGroup { get; set; }

        public string ContextualTab { get; set; }

        public bool DefaultExpandedInTree { get; set; }

        /// <summary>
        /// The manager the server fills the menu from when it is opened, and whether the client waits
        /// for it.
        /// </summary>
        public string Manager { get; set; }

        public bool HasBlockingGet { get; set; }
    }
}
