namespace Rennetor.NData
{
    /// <summary>
    /// One option of a radio group (the options of one panel); its tag is the option's value.
    /// </summary>
    public class NRadioButton : NToggleButton
    {
    }
}
