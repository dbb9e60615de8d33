namespace Rennetor.NData
{
    /// <summary>
    /// A section of a form, expanded or collapsed.
    /// </summary>
    public class NSection : NAbstractContainer
    {
        public bool Expanded { get; set; }
    }
}
