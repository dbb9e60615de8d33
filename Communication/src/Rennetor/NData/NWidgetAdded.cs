namespace Rennetor.NData
{
    /// <summary>
    /// A widget added to a view.
    /// </summary>
    public class NWidgetAdded
    {
        public string ViewContainer { get; set; }

        public string ViewTag { get; set; }

        public NWidget Widget { get; set; }
    }
}
