namespace Rennetor.NData
{
    /// <summary>
    /// A panel whose title is a check box (the title's text); its widgets are enabled while the
    /// box is checked.
    /// </summary>
    public class NCheckBorderPanel : NAbstractContainer
    {
        public bool Selected { get; set; }
    }
}
