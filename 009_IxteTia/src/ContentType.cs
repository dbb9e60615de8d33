namespace IxteTia
{
    /// <summary>
    /// What a desktop view holds, which decides the grid it is built with: nothing yet, the
    /// renderer's 3D canvas, a WPF graphics grid, the progress panel, the help, an application or
    /// an application editor.
    /// </summary>
    public enum ContentType
    {
        NONE,
        CANVAS,
        CANVAS_GRAPHICS_WPF,
        PROGRESS_BAR,
        HELP,
        APPLICATION,
        APPLICATION_EDITOR
    }
}
