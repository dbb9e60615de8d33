namespace Rennetor.NData
{
    /// <summary>
    /// A section added to a form of a view.
    /// </summary>
    public class NSectionAdded
    {
        public string ViewContainer { get; set; }

        public string ViewTag { get; set; }

        public NSection Section { get; set; }
    }
}
