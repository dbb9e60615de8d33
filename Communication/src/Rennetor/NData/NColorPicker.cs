namespace Rennetor.NData
{
    /// <summary>
    /// A colour picker and its colour.
    /// </summary>
    public class NColorPicker : NWidget
    {
        public NColor Color { get; set; }
    }
}
