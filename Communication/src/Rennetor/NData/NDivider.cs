namespace Rennetor.NData
{
    /// <summary>
    /// A line across a form, with the label's text at its start.
    /// </summary>
    public class NDivider : NLabel
    {
    }
}
