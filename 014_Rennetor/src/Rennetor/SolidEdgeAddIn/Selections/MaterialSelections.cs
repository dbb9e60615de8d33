using System.Linq;
using System.Text;
using Microsoft.Win32;

using Rennetor.SolidEdgeAddIn.Common;
using Rennetor.SolidEdgeAddIn.Constants;

namespace Rennetor.SolidEdgeAddIn.Selections {
    public class MaterialSelections  {

        public StringBuilder GetMaterialSelection(int selectionLevel, string materialName, int instanceIDLabel) {
            // A null or empty material name gives an empty builder rather than a selection.
            if (materialName != null && materialName != "") {
                // Level 2 maps to surface, 1 to curve and 0 to point; any other level keeps the
                // name without a suffix.
                if (selectionLevel == 2) {
                    materialName += ".surface";
                }
                else if (selectionLevel == 1) {
                    materialName += ".curve";
                }
                else if (selectionLevel == 0) {
                    materialName += ".point";
                }

                return ConstructMaterialSelectionString(selectionLevel, materialName, instanceIDLabel);
            }
            return new StringBuilder();
        }

        public StringBuilder ConstructMaterialSelectionString(int selectionLevel, string materialName, int instanceIDLabel) {
            StringBuilder res = new StringBuilder();
                // Each field goes on its own line as "Key: value"; the selection id is the fixed
                // prefix followed by the suffixed material name.
                res.Append("SelectionId: Solid Edge Materials ");
                res.AppendLine(materialName);

                res.Append("SelectionName: ");
                res.AppendLine(materialName);

                res.Append("SelectionLevel: ");
                res.AppendLine("" + selectionLevel);

                // When material properties are set "Obj"+ id needs to be parsed last in the selection and the Tag
                // needs to have BodySel as body and FaceSel as face, otherwise the material properties
                // will not be set
                res.Append("InstanceIDSel: Obj");
                res.AppendLine("" + instanceIDLabel);

                // Left open with no value and no line break, so the caller is expected to append
                // the body part directly after it.
                res.Append("BodySel: ");

                return res;
        }    
    }
}
