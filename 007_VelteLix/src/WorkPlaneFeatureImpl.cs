namespace VelteLix
{
    /// <summary>
    /// Adds nothing of its own; all behaviour comes from GeomFeatureImpl.
    /// </summary>
    public class WorkPlaneFeatureImpl : GeomFeatureImpl, WorkPlaneFeature
    {
        internal WorkPlaneFeatureImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation)
        {
        }
    }
}
