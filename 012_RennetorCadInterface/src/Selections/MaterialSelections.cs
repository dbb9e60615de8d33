/*
 * Builds a text block that describes the material of one Inventor surface body as a selection,
 * written as "Key: value" lines separated by Environment.NewLine. The material comes from the part
 * document, or, for any other document, from the document behind the body's own component
 * definition. InternalName supplies the id and name, instanceName or bodyNumber supplies the
 * instance id, and IsSolid sets the level and a ".surface" suffix. The last line holds the
 * smallest vertex, edge or face id found in entityString. Without a material the returned builder
 * is empty.
 */
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Inventor;
using Environment = System.Environment;

namespace Rennetor.CadInterface.Selections
{
    class MaterialSelections
    {
        public static StringBuilder GetMaterialSelection(Document document, SurfaceBody surfaceBody, string instanceName, int bodyNumber, string entityString)
        {
            StringBuilder materialSelections = new StringBuilder();
            Material bodyMaterial = null;

            // Any document that is not a PartDocument takes this branch, so the material comes
            // from the body's defining document rather than from document itself.
            if (document as PartDocument == null)
            {
                // If the defining document is neither a part nor the weld case below, bodyMaterial
                // stays null and the method returns an empty builder.
                ComponentDefinition surfaceBodyDefinition = surfaceBody.ComponentDefinition;

                if (surfaceBodyDefinition.Document is Document)
                {
                    if (surfaceBodyDefinition.Document is PartDocument)
                    {
                        PartDocument definitionDocument = surfaceBodyDefinition.Document as PartDocument;
                        bodyMaterial = definitionDocument.ComponentDefinition.Material;
                    }
                    else if(surfaceBodyDefinition is WeldsComponentDefinition)
                    {
                        AssemblyDocument definitionDocument = surfaceBodyDefinition.Document as AssemblyDocument;
                        WeldmentComponentDefinition definition = (WeldmentComponentDefinition)definitionDocument.ComponentDefinition;
                        bodyMaterial = definition.Material;
                    }
                }
               
            }
            else
            {
                bodyMaterial = ((PartDocument)document).ComponentDefinition.Material;
            }

            if (bodyMaterial != null)
            {
                // Both patterns are applied to InternalName. The name is everything after the
                // first colon and the id is the first run of digits followed by a colon, so
                // "12:Steel" gives id "12", name "Steel" and SelectionId "12Steel". Without a
                // colon both groups are empty.
                Match match = Regex.Match(bodyMaterial.InternalName, @":(.+)");
                string materialName = match.Groups[1].Value;

                materialSelections.Append("SelectionId: ");
                Match match1 = Regex.Match(bodyMaterial.InternalName, @"(\d+):");
                materialSelections.Append(match1.Groups[1].Value.ToString());
                materialSelections.Append(materialName);
                // Surface bodies get the ".surface" suffix on both the id line and the name line,
                // so the two stay in step.
                if (!surfaceBody.IsSolid)
                {
                    materialSelections.Append(".surface");
                }
                materialSelections.Append(Environment.NewLine);

                materialSelections.Append("SelectionName: ");
                materialSelections.Append(materialName);
                if (!surfaceBody.IsSolid)
                {
                    materialSelections.Append(".surface");
                }
                materialSelections.Append(Environment.NewLine);

                materialSelections.Append("InstanceIDSel: ");
                materialSelections.Append("AAA");
                // A non-empty instanceName contributes only the digits after its first "AAA", so
                // "x_AAA7" gives "AAA7"; if no digits follow, the line ends at "AAA". An empty
                // name uses the body number, so bodyNumber 2 gives "AAA2".
                if (instanceName != "")
                {
                    materialSelections.Append(Regex.Match(instanceName, @"AAA(\d+)").Groups[1].Value.ToString());
                }
                else
                {
                    materialSelections.Append(bodyNumber);
                }
                materialSelections.Append(Environment.NewLine);

                // Solid bodies are written at level 3 and surface bodies at level 2.
                if (surfaceBody.IsSolid)
                {
                    materialSelections.Append("SelectionLevel: 3");
                }
                else
                {
                    materialSelections.Append("SelectionLevel: 2");
                }

                materialSelections.Append(Environment.NewLine);
                materialSelections.Append("BodySel: ");

                // Only the first kind of id present is used, checked in the order vertex, edge,
                // face, and its smallest value is written: "VertexId: 9 ... VertexId: 4" gives
                // "BodyMinVertex$4". With none present the line stays "BodySel: ". No line break
                // follows this line in any case.
                if (Regex.IsMatch(entityString, @"VertexId: (\d+)"))
                {
                    MatchCollection matches = Regex.Matches(entityString, @"VertexId: (\d+)");

                    // The first match seeds the minimum and the loop scans the rest. A digit run
                    // beyond the int range makes int.Parse throw OverflowException, which is not
                    // caught in this method.
                    int minId = int.Parse(matches[0].Groups[1].Value);
                    for (int i = 1; i < matches.Count; i++)
                    {
                        if (int.Parse(matches[i].Groups[1].Value) < minId)
                        {
                            minId = int.Parse(matches[i].Groups[1].Value);
                        }
                    }

                    materialSelections.Append("BodyMinVertex");
                    materialSelections.Append("$");
                    materialSelections.Append(minId);
                }
                else if (Regex.IsMatch(entityString, @"EdgeId: (\d+)"))
                {
                    MatchCollection matches = Regex.Matches(entityString, @"EdgeId: (\d+)");
                    int minId = int.Parse(matches[0].Groups[1].Value);
                    for (int i = 1; i < matches.Count; i++)
                    {
                        if (int.Parse(matches[i].Groups[1].Value) < minId)
                        {
                            minId = int.Parse(matches[i].Groups[1].Value);
                        }
                    }

                    materialSelections.Append("BodyMinEdge");
                    materialSelections.Append("$");
                    materialSelections.Append(minId);
                }
                else if (Regex.IsMatch(entityString, @"FaceId: (\d+)"))
                {
                    MatchCollection matches = Regex.Matches(entityString, @"FaceId: (\d+)");
                    int minId = int.Parse(matches[0].Groups[1].Value);
                    for (int i = 1; i < matches.Count; i++)
                    {
                        if (int.Parse(matches[i].Groups[1].Value) < minId)
                        {
                            minId = int.Parse(matches[i].Groups[1].Value);
                        }
                    }

                    materialSelections.Append("BodyMinFace");
                    materialSelections.Append("$");
                    materialSelections.Append(minId);
                }
            }

            return materialSelections;
        }
    }
}
