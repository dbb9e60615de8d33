/*
 * Lists a document's mass instances as export records that mass synchronization can display and
 * select.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using RENNETOR.LiveLink.Revit.Interfaces;

namespace LiveLinkForRevitUtils
{
    public class MassUtils : IMassUtils
    {
        private readonly Document document;

        public MassUtils(Document document)
        {
            this.document = document;
        }

        /// <summary>The document's mass instances, none with a selection.</summary>
        public IEnumerable<IMassElementForExport> GetMasses()
        {
            // Element types are excluded. Each record holds the integer element id as text, the
            // unique id and the text of false. The list is built now, not on enumeration.
            return new FilteredElementCollector(document).OfCategory(BuiltInCategory.OST_Mass).WhereElementIsNotElementType()
                .Select(m => (IMassElementForExport)new ConfigurationSettings.MassElementForExportImplementer(m.Id.IntegerValue.ToString(), m.UniqueId, bool.FalseString))
                .ToList();
        }
    }
}
