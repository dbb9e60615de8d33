/*
 * Writes a solid's volume, its face count and each face's stable reference into the caller's text
 * buffer, then sends the whole buffer to the log.
 */
using System.Text;
using Autodesk.Revit.DB;
using RENNETOR.LiveLink.Revit.Interfaces;

namespace LiveLinkForRevitUtils
{
    public static class DebugUtils
    {
        /// <summary>Appends the solid's volume and its faces' stable representations, and logs the text.</summary>
        public static void PrintSolid(Document document, Solid solid, StringBuilder sb, ILogger logger)
        {
            // A null solid adds nothing to sb and logs nothing.
            if (solid == null)
            {
                return;
            }

            sb.AppendLine(string.Format("Solid: volume {0}, {1} faces", solid.Volume, solid.Faces.Size));
            foreach (Face face in solid.Faces)
            {
                sb.AppendLine("  Face: " + (face.Reference == null ? "no reference" : face.Reference.ConvertToStableRepresentation(document)));
            }

            // Logs everything in sb, including text the caller appended earlier. With no logger,
            // the text stays in sb only.
            logger?.Log(sb.ToString());
        }
    }
}
