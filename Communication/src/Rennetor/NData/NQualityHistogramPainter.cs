namespace Rennetor.NData
{
    public class NQualityHistogramPainter
    {
    }
}
