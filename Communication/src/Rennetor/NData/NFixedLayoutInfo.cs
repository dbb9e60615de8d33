namespace Rennetor.NData
{
    /// <summary>
    /// Where a widget sits in a form with fixed positions.
    /// </summary>
    public class NFixedLayoutInfo
    {
        public double X { get; set; }

        public double Y { get; set; }

        public int ZIndex { get; set; }

        public int TabIndex { get; set; }
    }
}
