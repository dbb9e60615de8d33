namespace RENNETOR.LiveLink.Revit.GeometryHandling
{
    using System.Collections.Generic;

    using LiveLinkForRevitUtils.AssocHandling;

    /// <summary>
    /// Comparer for Element associativity information.
    /// </summary>
    /// <seealso cref="System.Collections.Generic.IEqualityComparer&lt;LiveLinkForRevitUtils.AssocHandling.ElementAssocInfo&gt;" />
    public class ElementAssocInfoComparer : IEqualityComparer<ElementAssocInfo>
    {
        /// <summary>Determines whether the specified objects are equal.</summary>
        /// <param name="x">The first object of type <paramref name="T" /> to compare.</param>
        /// <param name="y">The second object of type <paramref name="T" /> to compare.</param>
        /// <returns>true if the specified objects are equal; otherwise, false.</returns>
        public bool Equals(ElementAssocInfo x, ElementAssocInfo y)
        {
            // Both arguments must be non-null. Items are equal only when UniqueId, ElementId, Name
            // and runtime type all match.
            if (x.UniqueId == y.UniqueId && x.ElementId == y.ElementId && 
                x.Name == y.Name && x.GetType() == y.GetType())
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>Returns a hash code for this instance.</summary>
        /// <param name="obj">The object.</param>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
        /// </returns>
        public int GetHashCode(ElementAssocInfo obj)
        {
            // Equal items share UniqueId and Name, so both take the same branch and get the same
            // hash. Items with empty UniqueId and Name fall back to the instance's own
            // GetHashCode.
            if (obj.UniqueId != null && obj.UniqueId.Length > 0)
            {
                return obj.UniqueId.GetHashCode();
            }

            if (obj.Name != null && obj.Name.Length > 0)
            {
                return obj.Name.GetHashCode();
            }

            return obj.GetHashCode();
        }
    }
}
