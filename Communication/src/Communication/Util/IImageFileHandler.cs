namespace Communication.Util
{
    /// <summary>
    /// Renders an equation (TeX) to an image file for the server's documents.
    /// </summary>
    public interface IImageFileHandler
    {
        /// <returns>the image's size and resolution, or only the error when the equation did not
        /// parse; null for an empty equation or image</returns>
        ImageInfo CreateEquationImageFile(string filePath, string equation);
    }
}
