namespace RallaVik
{
    /// <summary>
    /// A 3D graphics canvas of the desktop.
    /// </summary>
    public interface ICanvas3D
    {
        /// <summary>
        /// Shows the cursor of that number over the canvas.
        /// </summary>
        void SetCanvasCursor(int cursor, bool temporary);
    }
}
