using System.Xml.Linq;

namespace RENNETOR.LiveLink.Revit.Interfaces
{
    /// <summary>
    /// Association record for one element. UpdateOldLabels takes a whole XDocument rather than a
    /// single element.
    /// </summary>
    public interface IElementAssocInfo
    {
        string UniqueId { get; set; }

        int NumberOfSolids { get; set; }

        string InstanceID { get; }

        string Name { get; set; }

        bool IsSymbolGeoemtetry { get; set; }

        bool IsSimplified { get; set; }

        void UpdateOldLabels(XDocument xmlAssocInformation);

        /// <summary>
        /// Every object already inherits ToString, so this member is met without an explicit
        /// override.
        /// </summary>
        string ToString();

        XElement ToXml();
    }

    /// <summary>
    /// All members are get-only, so this contract gives no way to change the element.
    /// </summary>
    public interface IElementInfo
    {
        /// <summary>
        /// Gets the name of element.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the name of element type of element.
        /// </summary>
        string ElementTypeName { get; }

        /// <summary>
        /// Gets the id of element.
        /// </summary>
        string UniqueId { get; }

        /// <summary>
        /// Gets the id of category of element.
        /// </summary>
        int CategoryId { get; }

        /// <summary>
        /// Gets the name of category of element.
        /// </summary>
        string CategoryName { get; }

        /// <summary>
        /// Gets the name of linked room from where element is making face.
        /// </summary>
        string FromRoom { get; }

        /// <summary>
        /// Gets the name of linked room to where element is making face.
        /// </summary>
        string ToRoom { get; }
    }
}
