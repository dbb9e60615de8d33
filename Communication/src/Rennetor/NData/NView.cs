namespace Rennetor.NData
{
    /// <summary>
    /// A view of a main window, or a dialog made of a view: its tags, title and icon, and how it is
    /// shown.
    /// </summary>
    public class NView
    {
        public string ViewTag { get; set; }

        /// <summary>
        /// The place the view is shown in (a pane, "dialog", "fullwindow", ...).
        /// </summary>
        public string ViewContainer { get; set; }

        public string Text { get; set; }

        public string Icon { get; set; }

        public string Documentation { get; set; }

        public bool BelongsToDesktop { get; set; }

        public bool ShowAsWindow { get; set; }

        public bool FakeModal { get; set; }

        public bool ResizableDialog { get; set; }

        public double DialogWidth { get; set; } = -1;

        public double DialogHeight { get; set; } = -1;

        public string DialogStyleTag { get; set; }

        public string DialogDefaultFocusedWidget { get; set; }

        /// <summary>
        /// How the dialog blocks the rest of the client.
        /// </summary>
        public string BlockingMethodStr { get; set; }

        /// <summary>
        /// Whether the server hears when the view was shown, and whether it waits for that.
        /// </summary>
        public bool RunPostShow { get; set; }

        public bool RunPostShowBlocking { get; set; }
    }
}
