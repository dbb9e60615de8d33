namespace Communication.Util
{
    /// <summary>
    /// Writes image files that the server asks the client for, as the client renders them.
    /// </summary>
    public interface IImageFileHandler
    {
        /// <summary>
        /// Renders the TeX equation to a PNG file at the path.
        /// </summary>
        /// <returns>the image's size, or the parse error; null when there is nothing to draw</returns>
        ImageInfo CreateEquationImageFile(string filePath, string equation);
    }
}
