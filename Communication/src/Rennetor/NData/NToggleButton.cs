namespace Rennetor.NData
{
    /// <summary>
    /// A button that stays pressed (selected) until pressed again.
    /// </summary>
    public class NToggleButton : NButton
    {
        public bool Selected { get; set; }
    }
}
