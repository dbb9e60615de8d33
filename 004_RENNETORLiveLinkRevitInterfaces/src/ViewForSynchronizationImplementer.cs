/*
 * Holds a view's Name and UniqueId; both stay null until set, as FromXml does for each
 * SelectedView node.
 */
namespace RENNETOR.LiveLink.Revit.Interfaces
{
    public class ViewForSynchronizationImplementer : IViewInfo
    {
        public ViewForSynchronizationImplementer()
        {
        }

        public string Name { get; set; }
        public string UniqueId { get; set; }
    }
}
