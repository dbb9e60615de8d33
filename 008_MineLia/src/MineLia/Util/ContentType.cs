namespace MineLia.Util
{
    /// <summary>
    /// What a desktop view holds: nothing of its own, the 3D canvas, the WPF graphics, the
    /// progress, the help, an application or an application's editor.
    /// </summary>
    public enum ContentType
    {
        NONE, CANVAS, CANVAS_GRAPHICS_WPF, PROGRESS_BAR, HELP, APPLICATION, APPLICATION_EDITOR
    }
}
