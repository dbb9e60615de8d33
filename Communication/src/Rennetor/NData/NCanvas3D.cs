namespace Rennetor.NData
{
    /// <summary>
    /// A graphics canvas: the axis (the server's graphics) it shows.
    /// </summary>
    public class NCanvas3D : NWidget
    {
        public string TargetAxis { get; set; }
    }
}
