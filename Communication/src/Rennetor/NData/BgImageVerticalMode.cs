namespace Rennetor.NData
{
    public enum BgImageVerticalMode
    {
    }
}
