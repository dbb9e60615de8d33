namespace Communication.Util
{
    /// <summary>
    /// An image file written: its size in pixels and resolution, or the error that kept it from
    /// being written.
    /// </summary>
    public class ImageInfo
    {
        public int Width { get; set; }

        public int Height { get; set; }

        public double Dpi { get; set; }

        public string ErrorString { get; set; }
    }
}
