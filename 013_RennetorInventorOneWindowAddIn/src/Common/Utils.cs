/*
 * Returns the surface bodies or the client graphics of a part or assembly document by going
 * through its component definition. Definition takes that definition from the part document when
 * the cast succeeds, and from the assembly document otherwise.
 */
using Inventor;

namespace Rennetor.InventorOneWindowAddIn.Common
{
    internal static class Utils
    {
        public static SurfaceBodies GetSurfaceBodies(Document document)
        {
            return Definition(document).SurfaceBodies;
        }

        public static ClientGraphicsCollection GetClientGraphicsCollection(Document document)
        {
            return Definition(document).ClientGraphicsCollection;
        }

        private static ComponentDefinition Definition(Document document)
        {
            PartDocument part = document as PartDocument;
            // Any document that is not a part is cast to AssemblyDocument, so any other document
            // type throws InvalidCastException here.
            return part != null ? (ComponentDefinition)part.ComponentDefinition : ((AssemblyDocument)document).ComponentDefinition;
        }
    }
}
