namespace Rennetor.NData
{
    /// <summary>
    /// The header over a view: its text, the breadcrumbs of the path to what it shows, and its tool bar.
    /// </summary>
    public class NBreadcrumbHeader : NWidget
    {
        public string Text { get; set; }

        public string[] Breadcrumbs { get; set; }

        public NMenu ToolBar { get; set; }
    }
}
