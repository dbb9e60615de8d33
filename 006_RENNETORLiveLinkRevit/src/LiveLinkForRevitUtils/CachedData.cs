/*
 * Reads every spatial element of a document once, when constructed, so repeated room queries share
 * one list; rooms added or deleted later do not appear in it.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace LiveLinkForRevitUtils
{
    /// <summary>A document's spatial elements, read once.</summary>
    public class CachedData
    {
        public CachedData(Document document)
        {
            SpatialElements = new FilteredElementCollector(document).OfClass(typeof(SpatialElement)).Cast<SpatialElement>().ToList();
        }

        public List<SpatialElement> SpatialElements { get; }
    }
}
