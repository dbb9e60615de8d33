namespace Rennetor.NData
{
    /// <summary>
    /// How a background image is placed down its container.
    /// </summary>
    public enum BgImageVerticalMode
    {
        NONE,
        TOP,
        BOTTOM,
        FILL
    }
}
