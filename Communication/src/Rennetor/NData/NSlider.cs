namespace Rennetor.NData
{
    /// <summary>
    /// A slider: a value the user sets, in whole steps between the minimum and maximum.
    /// </summary>
    public class NSlider : NProgressBar
    {
    }
}
