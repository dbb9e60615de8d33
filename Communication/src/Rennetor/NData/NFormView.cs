namespace Rennetor.NData
{
    /// <summary>
    /// A form editor: the surface on which a form's widgets stand at their places (they come with
    /// it, or as widgets added under its path tag), and the form's margins.
    /// </summary>
    public class NFormView : NAbstractContainer
    {
        public int HorizontalMargin { get; set; }

        public int VerticalMargin { get; set; }
    }
}
