namespace RENNETOR.LiveLink.Revit.UI
{
    /// <summary>The one-window state the ribbon's command sets and the add-in acts on when Revit is idle.</summary>
    public static class RibbonHandler
    {
        public static bool OneWindowIsStarted { get; set; }

        public static bool StartOneWindow { get; set; }
    }
}
