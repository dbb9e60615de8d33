namespace Rennetor.NData
{
    /// <summary>
    /// A check box with its text.
    /// </summary>
    public class NCheckBox : NToggleButton
    {
    }
}
