/*
 * Copies an element's name, type name, unique id and category into a read-only record, together
 * with two room names that the caller supplies.
 */
using Autodesk.Revit.DB;
using RENNETOR.LiveLink.Revit.Interfaces;

namespace LiveLinkForRevitUtils
{
    /// <summary>An element as the synchronization dialog lists it, with the rooms it lies between.</summary>
    public class ElementInfo : IElementInfo
    {
        public ElementInfo(Element element, string fromRoom, string toRoom)
        {
            Name = element.Name;
            var type = element.Document.GetElement(element.GetTypeId());
            // When the type id resolves to no element, the element's own name is used as the type
            // name.
            ElementTypeName = type != null ? type.Name : element.Name;
            UniqueId = element.UniqueId;
            CategoryId = element.Category.Id.IntegerValue;
            CategoryName = element.Category.Name;
            FromRoom = fromRoom;
            ToRoom = toRoom;
        }

        public string Name { get; }

        public string ElementTypeName { get; }

        public string UniqueId { get; }

        public int CategoryId { get; }

        public string CategoryName { get; }

        public string FromRoom { get; }

        public string ToRoom { get; }
    }
}
