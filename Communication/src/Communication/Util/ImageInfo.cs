namespace Communication.Util
{
    /// <summary>
    /// An image file written for the server: its size in pixels and resolution, or the error that
    /// kept it from being written.
    /// </summary>
    public class ImageInfo
    {
        public int Width { get; set; }

        public int Height { get; set; }

        public int Dpi { get; set; }

        public string ErrorString { get; set; }
    }
}
