namespace Rennetor.NData
{
    public enum BgImageHorizontalMode
    {
    }
}
