namespace LiveLinkForRevitUtils.AssocHandling
{
    /// <summary>
    /// The label the simulation side knows a face by, the label it had in the last
    /// synchronization (-1 when none matched) and the face's stable representation.
    /// </summary>
    public class FaceAssocInfo
    {
        public FaceAssocInfo(int rennetorLabel, int oldRennetorLabel, string stableRepresentation, int faceId)
        {
            RennetorLabel = rennetorLabel;
            OldRennetorLabe = oldRennetorLabel;
            StableRepresentation = stableRepresentation;
            FaceId = faceId;
        }

        public int RennetorLabel { get; set; }

        public int OldRennetorLabe { get; set; }

        public int FaceId { get; set; }

        public string StableRepresentation { get; set; }
    }
}
