using System.Collections.Generic;
using System.IO;
using System.Text;

namespace LiveLinkForRevitUtils.AssocHandling
{
    /// <summary>
    /// The association file written beside an exported SAT file: the format version, the face
    /// mappings the elements add, and the selections to create.
    /// </summary>
    public class AssocOutputInfo
    {
        public AssocOutputInfo(int version)
        {
            Version = version;
            AssociativityMapping = new StringBuilder();
        }

        public int Version { get; }

        public StringBuilder AssociativityMapping { get; }

        /// <summary>Writes the mappings; with createSelections, one Selection line per element id given.</summary>
        public void WriteElementsToFile(string fileName, bool createSelections, List<string> selectionIds)
        {
            WriteElementsToFile(fileName, false, createSelections, null, selectionIds);
        }

        /// <summary>Writes the mappings, then the selections of the boundary elements and of the other elements, each when asked for.</summary>
        public void WriteElementsToFile(string fileName, bool createBoundarySelections, bool createElementSelections, List<string> boundaryIds, List<string> elementIds)
        {
            var sb = new StringBuilder();
            sb.AppendLine("Version: " + Version);
            sb.Append(AssociativityMapping);
            foreach (var id in createBoundarySelections && boundaryIds != null ? boundaryIds : new List<string>())
            {
                sb.AppendLine("BoundarySelection: " + id);
            }

            foreach (var id in createElementSelections && elementIds != null ? elementIds : new List<string>())
            {
                sb.AppendLine("Selection: " + id);
            }

            File.WriteAllText(fileName, sb.ToString());
        }

        public void WriteSimplifiedRoomToFile(string fileName, bool createSelections)
        {
            WriteElementsToFile(fileName, createSelections, new List<string>());
        }
    }
}
