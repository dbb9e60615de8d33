namespace Rennetor.NData
{
    /// <summary>
    /// A font by name ("systemfont" for the system's) and size.
    /// </summary>
    public class NFont
    {
        public string Name { get; set; }

        public int Size { get; set; }
    }
}
