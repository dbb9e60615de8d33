namespace Rennetor.NData
{
    /// <summary>
    /// A perspective (an arrangement of views) by its id.
    /// </summary>
    public class NPerspective
    {
        public string PerspectiveID { get; set; }
    }
}
