using System.Collections.Generic;

namespace LiveLinkForRevitUtils.AssocHandling
{
    /// <summary>The faces of one body of an element, named after the body's smallest label.</summary>
    public class BodyAssocInfo
    {
        public BodyAssocInfo(string bodyName, List<FaceAssocInfo> faceAssocInfos)
        {
            BodyName = bodyName;
            FaceAssocInfos = faceAssocInfos;
        }

        public string BodyName { get; set; }

        public List<FaceAssocInfo> FaceAssocInfos { get; set; }
    }
}
