namespace Rennetor.NData
{
    /// <summary>
    /// A histogram of the mesh quality.
    /// </summary>
    public class NQualityHistogramPainter : NPaintable
    {
    }
}
