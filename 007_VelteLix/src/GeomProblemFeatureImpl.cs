/*
 * Problem feature wrapper whose whole behaviour comes from GeomFeatureImpl.
 */
namespace VelteLix
{
	public class GeomProblemFeatureImpl : GeomFeatureImpl, GeomProblemFeature 
	{
		internal GeomProblemFeatureImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation)
		{
		}
	}
}
