namespace Rennetor.NData
{
    /// <summary>
    /// How a background image is placed across its container.
    /// </summary>
    public enum BgImageHorizontalMode
    {
        NONE,
        LEFT,
        RIGHT,
        FILL
    }
}
