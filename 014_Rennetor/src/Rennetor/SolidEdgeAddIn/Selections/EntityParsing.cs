using System.Linq;
using System.Text;
using SolidEdgeGeometry;
using SolidEdgeFramework;
using SolidEdgeConstants;
using System.Text.RegularExpressions;

using Rennetor.SolidEdgeAddIn.Common;
using Rennetor.SolidEdgeAddIn.Selections;
using Rennetor.SolidEdgeAddIn.Util;


namespace Rennetor.SolidEdgeAddIn.Selections{
    public class EntityParsing
    {
        
        /// <summary>
        /// Returns a single "BodyMin" token for the lowest-level entity type present, or an empty
        /// builder when none match.
        /// </summary>
        public StringBuilder BodyMinParsing(StringBuilder strGeomEntities)
        {
            // Order matters: vertices are tried before edges and edges before faces, so the first
            // type with any match wins.
            string[] Geomentities ={ "Vertex", "Edge", "Face" };

            // geomentities is an ordered list of entities so the first entity that has a result will be enough
            foreach (string entity in Geomentities)
            {
                StringBuilder lowestEntity = ParseEntity(strGeomEntities, entity);
                if (lowestEntity.Length > 0)
                    return lowestEntity;
            }

            return new StringBuilder();
        }

        public StringBuilder ParseEntity(StringBuilder strGeomEntities, string entity)
        {
            // The pattern expects exactly two spaces after "Id:" and digits only, so other spacing
            // or a signed id yields no match.
            MatchCollection foundEntities = Regex.Matches(strGeomEntities.ToString(), entity + "Id:  (\\d+)");
            if (foundEntities.Count > 0)
            {
                // Keeps the smallest numeric id, e.g. ids 12, 7 and 30 give 7; a value beyond int
                // range makes int.Parse throw.
                int lowestId = int.Parse(foundEntities[0].Groups[1].Value);
                for (int i = 1; i < foundEntities.Count; i++)
                    if (int.Parse(foundEntities[i].Groups[1].Value) < lowestId)
                        lowestId = int.Parse(foundEntities[i].Groups[1].Value);
                StringBuilder lowestEntity = new StringBuilder();

                // There is a problem when building the selection on rennetor if entities are specified
                // on the level of body it will use that entity on the lowest level in this case that is
                // the body. therefore we need to add a key identifying that this is a body but the
                // entity is unknown and replace the entity with the lowest id found. As a side note
                // you need to input a number with this entity otherwise parsing on rennetor side will fail.
                lowestEntity.Append("BodyMin");
                // Result looks like "BodyMinEdge$7": key, entity type, a dollar separator, then
                // the lowest id.
                lowestEntity.Append(entity);
                lowestEntity.Append("$");
                lowestEntity.Append(lowestId);
                return lowestEntity;
            }
            return new StringBuilder();
        }
    }
}
