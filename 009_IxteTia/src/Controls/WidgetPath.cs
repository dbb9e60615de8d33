namespace IxteTia.Controls
{
    /// <summary>
    /// What a control built from a server widget carries in its Tag: the view it belongs to, the
    /// widget's own tag and its full path tag, by which commands name it to the server.
    /// </summary>
    public class WidgetPath
    {
        public WidgetPath(string viewTag, string widgetTag, string pathTag)
        {
            ViewTag = viewTag;
            WidgetTag = widgetTag;
            PathTag = pathTag;
        }

        public string ViewTag { get; private set; }

        public string WidgetTag { get; private set; }

        public string PathTag { get; private set; }

        /// <summary>
        /// Set while the server's own change is applied to the control, so that the control's
        /// events send nothing back.
        /// </summary>
        public bool IsMute { get; set; }

        /// <summary>
        /// A button shown large (its icon is the large image).
        /// </summary>
        public bool BigButton { get; set; }

        /// <summary>
        /// For a card of a card pack: the card's tag, and whether it gives up its space (collapses)
        /// while another card is selected, else it keeps it hidden.
        /// </summary>
        public string CardTag { get; set; }

        public bool CardPackToVisible { get; set; }

        public override string ToString()
        {
            return PathTag;
        }
    }
}
