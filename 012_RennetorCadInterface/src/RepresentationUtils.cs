using Inventor;

namespace Rennetor.CadInterface
{
    /// <summary>
    /// Activates the representations that selectDocument names.
    /// </summary>
    public class RepresentationUtils
    {
        /// <summary>
        /// document[2], [3] and [4] name the design view, positional and level-of-detail
        /// representation; " " (or a missing entry) leaves that kind as it is. False when a named
        /// representation is not in the document; nothing is activated then.
        /// </summary>
        public bool checkAndSetActiveRepresentations(RepresentationsManager representationsManager, string[] document)
        {
            Representations[] kinds = { null, null, null };
            if (representationsManager != null)
            {
                kinds = new[]
                {
                    representationsManager.DesignViewRepresentations,
                    representationsManager.PositionalRepresentations,
                    representationsManager.LevelOfDetailRepresentations
                };
            }

            Representation[] found = new Representation[3];
            for (int i = 0; i < 3; i++)
            {
                string name = document.Length > i + 2 ? document[i + 2] : " ";
                if (string.IsNullOrEmpty(name) || name == " ")
                {
                    continue;
                }
                if (kinds[i] == null)
                {
                    return false;
                }
                foreach (Representation representation in kinds[i])
                {
                    if (representation.Name == name)
                    {
                        found[i] = representation;
                    }
                }
                if (found[i] == null)
                {
                    return false;
                }
            }

            foreach (Representation representation in found)
            {
                if (representation != null)
                {
                    representation.Activate();
                }
            }
            return true;
        }
    }
}
